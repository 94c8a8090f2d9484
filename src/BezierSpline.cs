using System;
using UnityEngine;

/// <summary>
/// Bezier spline edited in the inspector through BezierSplineComponent: points go anchor,
/// control, control, anchor, control, control, anchor ...
/// </summary>
[Serializable]
public class BezierSpline : BaseSpline
{
	protected override int SegmentCount
	{
		get
		{
			return Mathf.Max(0, (m_points.Count - 1) / 3);
		}
	}

	protected override Vector3 Evaluate(int segment, float t)
	{
		int i = segment * 3;
		float u = 1.0f - t;
		return u * u * u * m_points[i] + 3.0f * u * u * t * m_points[i + 1] + 3.0f * u * t * t * m_points[i + 2] + t * t * t * m_points[i + 3];
	}
}
