/*
 * SerializedPriceEntry for armor repair that overrides the ExtraBuyButtonClick hook.
 */
using UnityEngine;

public class ArmorRepairSerializedPriceEntry : SerializedPriceEntry
{
	protected override void ExtraBuyButtonClick()
	{
		ShieldManager.Instance.Repair();
		Bunker bunker = InGameScene.Instance.BunkerInstance;
		if (bunker != null)
		{
			bunker.shieldPointProperties.SetHitPoints(ShieldManager.maxBunkerShieldHp);
		}
	}
}
