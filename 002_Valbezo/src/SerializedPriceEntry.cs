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
    }

    public void Refresh()
    {
    }

    void OwnedCountHasChanged(ShopEntry item,
                              int newValue)
    {
    }

    void OnBuyButtonClick()
    {
    }

    /// <summary>
    /// Other buttons to consider on a buy button
    /// </summary>
    protected virtual void ExtraBuyButtonClick()
    {
    }
}
