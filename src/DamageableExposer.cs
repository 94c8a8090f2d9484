using UnityEngine;

/// <summary>
/// Tells which hittable a collider belongs to.
/// </summary>
public class DamageableExposer
{
	private static DamageableExposer _instance = new DamageableExposer();

	public static DamageableExposer Instance
	{
		get
		{
			return _instance;
		}
	}

	private DamageableExposer()
	{
	}

	/// <summary>
	/// The hittable on the collider's object or one of its parents; null when there is none.
	/// </summary>
	public Hittable GetHittableFromCollider(Collider collider)
	{
		return collider.GetComponentInParent<Hittable>();
	}
}
