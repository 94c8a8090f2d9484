using System;
using UnityEngine;

/// <summary>
/// Spline edited in the inspector through UniSplineComponent; paths walk along it. It passes
/// through every control point (Catmull-Rom).
/// </summary>
[Serializable]
public class UniSpline : BaseSpline
{
	protected override int SegmentCount
	{
		get
		{
			return Mathf.Max(0, m_points.Count - 1);
		}
	}

	protected override Vector3 Evaluate(int segment, float t)
	{
		Vector3 p0 = m_points[Mathf.Max(segment - 1, 0)];
		Vector3 p1 = m_points[segment];
		Vector3 p2 = m_points[segment + 1];
		Vector3 p3 = m_points[Mathf.Min(segment + 2, m_points.Count - 1)];
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2.0f * p1) + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}
}
