using UnityEngine;

/// <summary>
/// One hit: the damage, the push it gives, where it lands, when, and its ratio.
/// </summary>
public class DamageMessage
{
	public DamageProperties damageProperties;
	public Vector3 push;
	public Vector3 localHitPoint;
	public float delay;
	public float damageRatio;

	public DamageMessage(DamageProperties damageProperties, Vector3 push, Vector3 localHitPoint, float delay, float damageRatio)
	{
		this.damageProperties = damageProperties;
		this.push = push;
		this.localHitPoint = localHitPoint;
		this.delay = delay;
		this.damageRatio = damageRatio;
	}
}
