/*
 * Air support shop entry: it holds the drop type and name it offers, its buy button, label, crate
 * sprite, price entry and lock widget. It also keeps a state of callable, buyable or locked.
 */
using UnityEngine;

/// <summary>
/// One air support shop entry. Init finds its child widgets, sets the crate sprite from
/// airSupportName and hands the shop item to the price entry, so it must run before Refresh or a
/// click. Refresh derives the state from the item: locked when its dependencies are unmet, callable
/// when owned and a mission's air support manager exists, buyable otherwise. It then sets the lock,
/// price, dollar sprite, label and button from that state. A click buys or calls according to the
/// state, then refreshes.
/// </summary>
public class AirSupportItemBFF : MonoBehaviour
{
	private enum AirSupportState
	{
		E_CALLABLE = 0,
		E_BUYABLE = 1,
		E_LOCKED = 2
	}

	public AirSupportManager.EDropType airSupportType;
	public string airSupportName;

	private UIButton _buyButton;
	private UILabel _buyLabel;
	private UISprite _crateSprite;
	private SerializedPriceEntry _price;
	private WeaponItemLockedBFF _locked;

	[SerializeField]
	private UILabel _labelNormalPrice;

	[SerializeField]
	private UISprite _spriteDollar;

	private AirSupportState _airSupportState;

	/// <summary>
	/// Locked shows the lock widget instead of the price entry and gives it the item.
	/// </summary>
	private void Unlock(bool unlocked)
	{
		_locked.gameObject.SetActive(!unlocked);
		_price.gameObject.SetActive(unlocked);
		if (!unlocked)
		{
			_locked.SetShopItem(Item);
		}
	}

	public void Refresh()
	{
		Valbezo.ShopItem item = Item;
		if (!item.DependenciesSatisfied())
		{
			_airSupportState = AirSupportState.E_LOCKED;
		}
		else
		{
			// Called in a mission, bought in the menus.
			_airSupportState = item.OwnedCount > 0 && InGameScene.Instance.AirSupportManagerInstance != null ? AirSupportState.E_CALLABLE : AirSupportState.E_BUYABLE;
		}
		Unlock(_airSupportState != AirSupportState.E_LOCKED);
		_labelNormalPrice.text = item.Price.ToString();
		_spriteDollar.enabled = _airSupportState == AirSupportState.E_BUYABLE;
		BuyLabelKeyLoc = _airSupportState == AirSupportState.E_CALLABLE ? "T_CALL" : "T_BUY";
		_buyButton.isEnabled = _airSupportState != AirSupportState.E_LOCKED;
	}

	private string BuyLabelKeyLoc
	{
		set
		{
			_buyLabel.text = Localization.Get(value);
		}
	}

	public void Init()
	{
		_buyButton = Utils.FindInChildren<UIButton>(this, "ActionButton");
		_price = GetComponentInChildren<SerializedPriceEntry>(true);
		_locked = GetComponentInChildren<WeaponItemLockedBFF>(true);
		_buyLabel = Utils.FindInChildren<UILabel>(this, "BuyLabel");
		_crateSprite = Utils.FindInChildren<UISprite>(this, "Crate");
		_locked.Init();
		_crateSprite.spriteName = airSupportName;
		_price.ShopEntry = Item;
	}

	private void CallAirSupport(Valbezo.ShopItem airSupport)
	{
		// Spends one owned drop before asking the mission's manager for it; Refresh only offers
		// calling while OwnedCount is above 0.
		airSupport.SetOwnedCount(airSupport.OwnedCount - 1);
		InGameScene.Instance.AirSupportManagerInstance.CallAirSupport(airSupportType);
	}

	private void ActionButtonClick()
	{
		if (_airSupportState == AirSupportState.E_BUYABLE)
		{
			Item.Buy();
		}
		else if (_airSupportState == AirSupportState.E_CALLABLE)
		{
			CallAirSupport(Item);
		}
		Refresh();
	}

	private Valbezo.ShopItem Item
	{
		// Looks the item up by airSupportName on every read, and the cast expects that shop entry
		// to be a ShopItem.
		get { return (Valbezo.ShopItem)Valbezo.Shop.kShopData[airSupportName]; }
	}
}
