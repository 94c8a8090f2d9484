using System;

/// <summary>
/// A destructible bonus (a crate); OnConsumedEvent tells when its bonus has been taken.
/// </summary>
public class BonusBehavior : HittableDestructible
{
	public event Action<Hittable> OnConsumedEvent;
}
