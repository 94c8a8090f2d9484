/*
 * Price entry for the promo menu that overrides the extra buy-button step of SerializedPriceEntry.
 */
using UnityEngine;

public class PromoMenuSerializedPriceEntry : SerializedPriceEntry
{
    protected override void ExtraBuyButtonClick()
    {
        SendMessageUpwards("OnPurchaseHasBeenMadeWithinMenu", SendMessageOptions.DontRequireReceiver);
    }
}
