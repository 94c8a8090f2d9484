/*
 * Hits the target with the shared damage properties; a stunning hit on a Character first turns off
 * stunInterruptAction on that shared object.
 */
using UnityEngine;

public class PowerDamage : PowerGameplayEffect
{
    public override void DoEffect(Hittable objectToHit, float damageRatio)
    {
		if ((damageProperties.stunType != Character.EStunType.NONE) && (objectToHit is Character))
		{
			damageProperties.stunInterruptAction = false;
		}

		objectToHit.Hit(damageProperties);
    }
}
