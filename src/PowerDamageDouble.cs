/*
 * Hits with damageProperties, but a Character gets the damage amount and clutch factor from
 * damageProperties2 instead.
 */
using UnityEngine;

public class PowerDamageDouble : PowerGameplayEffect
{
    public DamageProperties damageProperties2;

    public override void DoEffect(Hittable objectToHit, float damageRatio)
    {
        int originalDamageAmount = damageProperties.damageAmount;
        float originalClutchFactor = damageProperties.clutchFactor;
        if (objectToHit is Character)
        {
            damageProperties.damageAmount = damageProperties2.damageAmount;
            damageProperties.clutchFactor = damageProperties2.clutchFactor;
        }
        objectToHit.Hit(damageProperties);
        // Puts the borrowed fields back, so the next target that is not a Character gets the first
        // set again.
        damageProperties.damageAmount = originalDamageAmount;
        damageProperties.clutchFactor = originalClutchFactor;
    }
}
