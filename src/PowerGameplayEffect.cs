using UnityEngine;

public abstract class PowerGameplayEffect : MonoBehaviour
{
    public DamageProperties damageProperties;

    /// <summary>
    /// effectRatio scales the effect. The area effects always pass 1.
    /// </summary>
    public abstract void DoEffect(Hittable objectToAffect, float effectRatio);
}
