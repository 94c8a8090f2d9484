/*
 * Shows the price of one shop entry. It switches between a normal price and a promoted old and new
 * price pair with badges, an owned count and a buy button. The entry is named through
 * ShopEntryName or handed over whole through the ShopEntry setter. The ShopEntry setter stores the
 * entry and calls Refresh at once. OwnedCountHasChanged receives the entry and its new count, and
 * ExtraBuyButtonClick is a virtual hook that subclasses can override.
 */
using Valbezo;
using UnityEngine;

public class SerializedPriceEntry : MonoBehaviour
{
    [SerializeField]
    private string _shopEntryName;

    /// <summary>
    /// True by default; the setter lets code change it after creation.
    /// </summary>
    [SerializeField]
    private bool _shopEntryShouldExist = true;

    /// <summary>
    /// Static readonly, so both texts are fetched from Lang.Get once, when the class is first
    /// initialized, and stay as fetched; the second argument is English text passed along with the
    /// key.
    /// </summary>
    static readonly string _2For1KeyLoc = Lang.Get("T_2FOR1", "2 for 1");
    static readonly string _promoKeyLoc = Lang.Get("TP_PROMO", "promo");

    private UILabel _normalPrice;
    private UILabel _promotedOldPrice;
    private UILabel _promotedNewPrice;
    private UILabel _promoLabel;
    private UILabel _ownedCountLabel;
    private UIButton _buyButton;
    private UISprite _dollarsSprite;
    private GameObject _normalPriceContainer;
    private GameObject _promotedPriceContainer;
    private GameObject _promotedBadge;
    private GameObject _partiallyOwnedBadge;

    private ShopEntry _entry;

    /// <summary>
    /// Setter only, like ShopEntryName; both store the value without refreshing.
    /// </summary>
    public bool ShopEntryShouldExist
    {
        set
        {
            _shopEntryShouldExist = value;
        }
    }

    public string ShopEntryName
    {
        set
        {
            _shopEntryName = value;
        }
    }

    /// <summary>
    /// Unlike the name setters, assigning an entry refreshes the display immediately.
    /// </summary>
    public ShopEntry ShopEntry
    {
        set
        {
            _entry = value;
            Refresh();
        }
    }

    protected ShopEntry Entry
    {
        get
        {
            return _entry;
        }
    }

    void Start()
    {
        if (_entry == null)
        {
            ShopEntry entry;
            if (!Shop.kShopData.TryGetValue(_shopEntryName, out entry) && _shopEntryShouldExist)
            {
                Debug.LogWarning("SerializedPriceEntry: no shop entry " + _shopEntryName);
            }
            _entry = entry;
        }
        if (_entry != null)
        {
            _entry.OwnedCountHasChanged += OwnedCountHasChanged;
            Refresh();
        }
    }

    void OnDestroy()
    {
        if (_entry != null)
        {
            _entry.OwnedCountHasChanged -= OwnedCountHasChanged;
        }
    }

    // The widgets are the children of these names.
    void FindWidgets()
    {
        _normalPrice = Child("NormalPrice").GetComponent<UILabel>();
        _promotedOldPrice = Child("PromotedOldPrice").GetComponent<UILabel>();
        _promotedNewPrice = Child("PromotedNewPrice").GetComponent<UILabel>();
        _promoLabel = Child("PromoLabel").GetComponent<UILabel>();
        _ownedCountLabel = Child("OwnedCount").GetComponent<UILabel>();
        _buyButton = Child("BuyButton").GetComponent<UIButton>();
        _dollarsSprite = Child("DollarsSprite").GetComponent<UISprite>();
        _normalPriceContainer = Child("NormalPriceContainer");
        _promotedPriceContainer = Child("PromotedPriceContainer");
        _promotedBadge = Child("PromotedBadge");
        _partiallyOwnedBadge = Child("PartiallyOwnedBadge");
    }

    GameObject Child(string childName)
    {
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.name == childName)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    public void Refresh()
    {
        if (_buyButton == null)
        {
            FindWidgets();
        }
        IShopEntryBuyableWithVirtualMoney buyable = _entry as IShopEntryBuyableWithVirtualMoney;
        bool pricePromoted = buyable != null && buyable.Promo != null;
        _normalPriceContainer.SetActive(!pricePromoted);
        _promotedPriceContainer.SetActive(pricePromoted);
        _promotedBadge.SetActive(pricePromoted || _entry.QuantityPromo != null);
        _promoLabel.text = _entry.QuantityPromo != null ? _2For1KeyLoc : _promoKeyLoc;
        _dollarsSprite.enabled = buyable != null;
        _ownedCountLabel.text = _entry is ShopItem ? (_entry as ShopItem).OwnedCount.ToString() : "";
        _partiallyOwnedBadge.SetActive(_entry is ShopPack && (_entry as ShopPack).Items.PartiallyOwned);
        if (buyable != null)
        {
            _normalPrice.text = buyable.Price.ToString();
            _promotedOldPrice.text = buyable.BasePrice.ToString();
            _promotedNewPrice.text = buyable.Price.ToString();
            _buyButton.isEnabled = buyable.Buyable;
        }
        else
        {
            (_entry as ShopInApp).LocalizedPrice(price => _normalPrice.text = price);
            _buyButton.isEnabled = !_entry.NonConsumableAndOwned;
        }
    }

    void OwnedCountHasChanged(ShopEntry item,
                              int newValue)
    {
        Refresh();
    }

    /// <summary>
    /// Buys with dollars (too few: the coins popup opens), or an in-app through the store.
    /// </summary>
    void OnBuyButtonClick()
    {
        IShopEntryBuyableWithVirtualMoney buyable = _entry as IShopEntryBuyableWithVirtualMoney;
        if (buyable == null)
        {
            CoinsPopupManager.DisplayShopBuyingPopup(_entry as ShopInApp);
        }
        else if (Shop.Instance.Money < buyable.Price)
        {
            CoinsPopupManager.DisplayCoinsPopup();
        }
        else if (_entry.Buy())
        {
            ExtraBuyButtonClick();
        }
    }

    /// <summary>
    /// Other buttons to consider on a buy button
    /// </summary>
    protected virtual void ExtraBuyButtonClick()
    {
    }
}
