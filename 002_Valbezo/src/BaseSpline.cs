using System;

/// <summary>
/// Base of the splines paths and test objects follow; an iterator walks along one.
/// </summary>
[Serializable]
public abstract class BaseSpline
{
	public class SplineIterator
	{
	}
}
