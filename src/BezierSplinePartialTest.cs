/*
 * Test component holding a BezierSplineComponent, a speed and a spline iterator, with Awake and
 * per-frame Update hooks.
 */
using UnityEngine;

public class BezierSplinePartialTest : MonoBehaviour {
	public BezierSplineComponent m_spline;
	public float m_speed;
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
