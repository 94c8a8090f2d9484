using UnityEngine;
using System;

/// <summary>
/// Flies a bullet from a start point to its destination and reports the arrival.
/// </summary>
public class AuraComponent2D : MonoBehaviour
{
	public GameObject destination;

	/// <summary>
	/// False: the bullet flies straight to the end point instead of following its target.
	/// </summary>
	public bool dynamicTrajectory = true;

	public event Action<GameObject> PositionHasArrived;

	public void StartAnim(Vector3 start, Vector3 end)
	{
		throw new NotImplementedException();
	}

	public void StartAnim(Vector3 end)
	{
		throw new NotImplementedException();
	}
}
