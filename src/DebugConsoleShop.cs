/*
 * Debug commands for the in-app shop. Awake turns the shop accessor on and subscribes
 * OnPurchaseCompleted to the facade's completion event, which OnDestroy removes again. The
 * commands buy the test item, set debug receipts, read its price and state, or restore
 * non-consumables.
 */
using Valbezo;
using UnityEngine;

public class DebugConsoleShop : MonoBehaviour
{

    public void Awake()
    {
        PrivateShopInternalFacade.activateAccessor();

        PrivateShopInternalFacade.Instance.PurchaseCompleted += OnPurchaseCompleted;
    }
    public void OnDestroy()
    {
        PrivateShopInternalFacade.Instance.PurchaseCompleted -= OnPurchaseCompleted;
    }
    public void OnPurchaseCompleted(string sItemId, PrivateShopInternalFacade.EPurchaseResult eResult)
	{
	// A debug receipt is no entry of the shop.
	ShopEntry entry;
	Shop.kShopData.TryGetValue(sItemId, out entry);
	ShopItem item = entry as ShopItem;
	// Only ids that map to a ShopItem reach this block; for them a default-constructed resource
	// type is set to 5000 and the game is saved.
	if (item is ShopEntry)
	{
	InGameScene.ResourceGameAccessor.setNumResource(new ResourceGame.sType(), 5000);
	ValbezoGame.SaveGame(false);
	}
    // Only a successful result is reported back to the facade; every result is logged.
    if (eResult == PrivateShopInternalFacade.EPurchaseResult.SUCCESS)
        PrivateShopInternalFacade.itemPurchaseCompleted(sItemId);
		debug.Log("ShopInit: " + " completed " + sItemId + " : " + eResult.ToString());
	}

	public void ShopInit(object[] args)
	{
        PrivateShopInternalFacade.activateAccessor();
        DebugConsole.LogMessage("ShopInit: enabled " + PrivateShopInternalFacade.Instance.IsEnabled);
	}

	public void ShopBuy(object[] args)
	{
        // The elapsed time logged below also counts the Buy call, since the clock starts before
        // it.
        var startTime = System.DateTime.Now;
        PrivateShopInternalFacade.Instance.Buy(Shop.kIap4From1usd.Id);
	    Shop.kIap4From1usd.LocalizedPrice(str => debug.Log("ShopInGame::Buy price" + (System.DateTime.Now - startTime) + ":" + str));
	}

	public void FreeMoneyShop(object[] args)
	{
        // Two receipts are set one after the other.
        PrivateShopInternalFacade.setReceipt(PrivateShopInternalFacade.kReceiptDebug60Coins);
        PrivateShopInternalFacade.setReceipt("A60Coin");
	}

	public void ShopGetItemPrice(object[] args)
	{
        Shop.kIap4From1usd.LocalizedPrice(price => DebugConsole.LogMessage("ShopGetItemPrice: " + Shop.kIap4From1usd.Id + " : " + price));
	}

	public void ShopIsEnabled(object[] args)
	{
        DebugConsole.LogMessage("ShopIsEnabled: " + PrivateShopInternalFacade.Instance.IsEnabled);
	}

	public void RestoreItems(object[] args)
	{
        Shop.Instance.RestoreNonConsumable();
	}
}
