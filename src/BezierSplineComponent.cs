/*
 * Wraps a serialized BezierSpline in a MonoBehaviour so it can be edited in the inspector. It has
 * Unity's always-drawn and selected-only gizmo hooks, plus a DrawGizmos that takes a colour.
 */
using UnityEngine;

//Classes herit from BaseSpline. UniSpline to have them editable in unity
using System.Linq;

//type which manipulate Spline

public class BezierSplineComponent : MonoBehaviour {
	[SerializeField]
	private BezierSpline m_spline;

	private int m_buildnum;

	public BaseSpline Spline {
		get { return m_spline; }
	}

	private void OnDrawGizmosSelected(){
		DrawGizmos(Color.red);
	}
	
	private void OnDrawGizmos(){
		DrawGizmos(Color.white);
	}
 
	private void DrawGizmos(Color color){
		m_spline.DrawGizmos(color);
	}
}
