/*
 * Applies the power's gameplay effect once to each live hittable the trigger area holds, each time
 * the detection calls Detect while the area effect runs.
 */
using UnityEngine;

public class DirectTriggersAreaEffect : PowerAreaEffect
{
    public TriggersAreaDetection areaDetection;

    public override void StartAreaEffect()
    {
        areaDetection.StartTrigger(Detect);
    }

    public override void StopAreaEffect()
    {
        areaDetection.StopTrigger();
        base.StopAreaEffect();
    }

    protected virtual void Detect(TriggersAreaDetection sender)
    {
        foreach (Hittable hittable in sender.Detect())
        {
            if (null != hittable)
            {
                // A hit with no inflicter set is credited to this effect's object.
                if (gameplayEffect.damageProperties.damageInflicter == null)
                    gameplayEffect.damageProperties.damageInflicter = gameObject;
                gameplayEffect.DoEffect(hittable, 1);
            }
        }
    }
}
