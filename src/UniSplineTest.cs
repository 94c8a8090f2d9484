/*
 * Test component driving a UniSplineComponent, with speed, current speed, position and an
 * Ease.Easing choice chosen in the inspector.
 */
using UnityEngine;

public class UniSplineTest : MonoBehaviour {
	public UniSplineComponent m_spline;
	public float m_speed;
	public float m_curspeed;
	public float m_position;
	public Ease.Easing m_easing;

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
