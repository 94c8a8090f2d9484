/*
 * One row of the coin shop, for the in-app item named by inAppName. Init fills its amount labels
 * at once and its price when the shop returns it. ActionClick turns off the popup's restore
 * button, then opens the buying popup for the same item.
 */
using UnityEngine;
using Valbezo;

public class DollarPurchaseItem : MonoBehaviour {

    [SerializeField] private string inAppName;

    [SerializeField] private UILabel _amountLabel;

    [SerializeField] private UILabel _freeAmountLabel;

	[SerializeField] private UILabel _freeLabel;

	[SerializeField] private UILabel _realMoneyPrice;

	PopupDollar _enclosingPopup;

	public void Init(PopupDollar popup)
	{
		_enclosingPopup = popup;
		// Throws when the name is not in the shop data; an entry that is not a ShopInApp gives
		// null, and the next line throws.
		ShopInApp inItem = Shop.kShopData[inAppName] as ShopInApp;
		_amountLabel.text = _freeAmountLabel.text = inItem.GetAmount.ToString();


		inItem.LocalizedPrice(s => _realMoneyPrice.text = s);
	}

	void ActionClick()
	{
		_enclosingPopup.DisableRestoreButton();
		CoinsPopupManager.DisplayShopBuyingPopup(Shop.kShopData[inAppName] as ShopInApp);
	}
}
