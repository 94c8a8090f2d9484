using System;

/// <summary>
/// Bezier spline edited in the inspector through BezierSplineComponent.
/// </summary>
[Serializable]
public class BezierSpline : BaseSpline
{
}
