using System;
using UnityEngine;

/// <summary>
/// Air support of a mission: the bounds (seconds) of the random time between two calls.
/// </summary>
[Serializable]
public class AirSupport
{
	public Vector2 callGap2;
}
