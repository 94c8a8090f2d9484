/*
 * SerializedPriceEntry for armor repair that overrides the ExtraBuyButtonClick hook.
 */
using UnityEngine;

public class ArmorRepairSerializedPriceEntry : SerializedPriceEntry
{
	protected override void ExtraBuyButtonClick()
	{
		ShieldManager.Instance.Repair();
	}
}
