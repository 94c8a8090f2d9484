using UnityEngine;
using System;

/// <summary>
/// A bomb (or its explosion) of a trail-drop run; reports when it has arrived.
/// </summary>
public class Weapon_TrailDrop_Bomb : MonoBehaviour
{
	public event Action<GameObject> OnHasArrived;

	public void HasArrived()
	{
		if (OnHasArrived != null)
			OnHasArrived(gameObject);
	}
}
