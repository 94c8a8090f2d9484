/*
 * Same shape as BezierSplineComponent, but wraps a UniSpline. Its DrawGizmos is public, so other
 * components can draw it in a colour they choose.
 */
using UnityEngine;

//Classes herit from BaseSpline. UniSpline to have them editable in unity
using System.Linq;

//type which manipulate Spline

public class UniSplineComponent : MonoBehaviour {
	[SerializeField]
	private UniSpline m_spline;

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
 
	public void DrawGizmos(Color color) {
		m_spline.DrawGizmos(color);
	}
}
