using UnityEngine;
using System;

/// <summary>
/// A pooled effect object that can send itself back to its pool.
/// </summary>
public class PickupItem : AutoDisposablePooledObject
{
	public void Repool()
	{
		AutoDispose();
	}
}
