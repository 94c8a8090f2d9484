using UnityEngine;
using System;

/// <summary>
/// Child collider of a bullet: reports what the bullet collides with.
/// </summary>
public class Hook : MonoBehaviour
{
	public event Action<GameObject> OnCollision;

	/// <summary>
	/// False for piercing bullets, which keep flying after the first collision.
	/// </summary>
	private bool _unhookOnFirstCollision = true;

	public bool UnhookOnFirstCollision
	{
		set
		{
			_unhookOnFirstCollision = value;
		}
	}
}
