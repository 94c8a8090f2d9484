/*
 * Test component like the partial test, with m_curspeed kept as a separate public field beside
 * m_speed.
 */
using UnityEngine;

public class BezierSplineTest : MonoBehaviour {
	public BezierSplineComponent m_spline;
	public float m_speed;
	public float m_curspeed;
	
	private BaseSpline.SplineIterator m_iter;
	
	// Use this for initialization
	void Awake () {
		m_iter = m_spline.Spline.GetIterator();
	}
	
	// Update is called once per frame
	void Update () {
		m_iter.Advance(m_speed * Time.deltaTime);
		transform.position = m_iter.GetPosition();
	}
}
