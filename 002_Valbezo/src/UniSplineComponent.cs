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

	private void OnDrawGizmosSelected(){
	}
	
	private void OnDrawGizmos(){
	}
 
	public void DrawGizmos(Color color) {
	}
}
