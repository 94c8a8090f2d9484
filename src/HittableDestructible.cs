using System;

/// <summary>
/// A hittable that is destroyed when its hit points run out; KilledEvent is its death event.
/// </summary>
public class HittableDestructible : Hittable
{
	public event Action<Hittable> KilledEvent
	{
		add
		{
			eventOnObjectDie.Register(value);
		}
		remove
		{
			eventOnObjectDie.Unregister(value);
		}
	}

	public override void SpecificDeath(DamageProperties info)
	{
		TriggerDeathEvent();
		Destroy(gameObject);
	}
}
