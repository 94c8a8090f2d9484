using System;

/// <summary>
/// A destructible bonus (a crate); OnConsumedEvent tells when its bonus has been taken.
/// </summary>
public class BonusBehavior : HittableDestructible
{
	public event Action<Hittable> OnConsumedEvent;

	public override void SpecificDeath(DamageProperties info)
	{
		GetComponent<Crate>().GiveReward();
		if (OnConsumedEvent != null)
		{
			OnConsumedEvent(this);
		}
		base.SpecificDeath(info);
	}
}
