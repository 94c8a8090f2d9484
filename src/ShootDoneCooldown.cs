using UnityEngine;
using System;

/// <summary>
/// Animation events of an animated bullet: the hit, then the end of its cooldown.
/// </summary>
public class ShootDoneCooldown : MonoBehaviour
{
	public event Action<GameObject> hasHit;
	public event Action hasCooldown;
}
