/*
 * Air support shop entry: it holds the drop type and name it offers, its buy button, label, crate
 * sprite, price entry and lock widget. It also keeps a state of callable, buyable or locked.
 */
using UnityEngine;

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

	private void Unlock(bool unlocked)
	{
	}

	public void Refresh()
	{
	}

	private string BuyLabelKeyLoc
	{
		set
		{
		}
	}

	public void Init()
	{
	}

	private void CallAirSupport(Valbezo.ShopItem airSupport)
	{
	}

	private void ActionButtonClick()
	{
	}
}
