using System;

/// <summary>
/// Spline edited in the inspector through UniSplineComponent; paths walk along it.
/// </summary>
[Serializable]
public class UniSpline : BaseSpline
{
}
