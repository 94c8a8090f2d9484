/*
 * One upgrade row on the upgrade screen. Init finds its widgets by child name, fills the title,
 * description and sprite from the weapon's UpgradeInfo, binds the price entry and listens for the
 * item's owned count. Refresh derives the state from the owned count and the lock from
 * DependenciesSatisfied, then sets the star, label, button and price. The owned-count handler is
 * added in Init and OnEnable and removed in OnDisable and re-Init, guarded by _hasBeenInitiliazed.
 */
using UnityEngine;

/// <summary>
/// Only the three [SerializeField] fields are saved by Unity. The other private fields start at
/// defaults.
/// </summary>
public class UpgradeScreenItemBFF : MonoBehaviour
{
    private AbstractWeapon.EUpgradeType _upgradeType;
    private AbstractWeapon.EWeapon _weaponType;
    private UIButton _actionButton;
    private UISprite _starSprite;
    private UISprite _upgradeSprite;
    private UISprite _backgroundSprite;
    private UILabel _titleLabel;
    private UILabel _descLabel;
    [SerializeField]
    private UILabel _buttonLabel;
    [SerializeField]
    private UISprite _buttonSprite;
    [SerializeField]
    private UIPanel _pricePanel;
    private bool _hasBeenInitiliazed;
    private string _upgradeName;
    private UpgradeItemLockedBFF _locked;
    private SerializedPriceEntry _price;
    private UIPanel _unlocked;
    private GameObject _hidding;
    private bool _hidden;
    private UpgradeScreenItemBFF.UpgradeState _upgradeState;

    public bool Hidden
    {
        set
        {
            _hidden = value;
            // Deactivating the row runs OnDisable, which removes its owned-count handler.
            gameObject.SetActive(!value);
        }
    }

    private void OnEnable()
    {
        // Before the first Init, _upgradeName is null and Item cannot be looked up, so the flag
        // guards the lookup.
        if (_hasBeenInitiliazed)
        {
            Item.OwnedCountHasChanged += OwnedCountHasChanged;
            Refresh();
        }
    }

    private void Unlock(bool unlocked)
    {
        _unlocked.gameObject.SetActive(unlocked);
        _locked.SetItemActive(!unlocked);
        if (!unlocked)
        {
            _locked.SetShopItem(Item);
        }
    }

    public void Refresh()
    {
        Valbezo.ShopItem item = Item;
        _upgradeState = item.OwnedCount > 0 ? UpgradeState.E_UPGRADED : UpgradeState.E_UPGRADABLE;
        bool unlocked = item.DependenciesSatisfied();
        Unlock(unlocked);
        DisplayStar(_upgradeState == UpgradeState.E_UPGRADED);
        _buttonLabel.text = Localization.Get(_upgradeState == UpgradeState.E_UPGRADED ? "T_UPGRADED" : "T_BUY");
        // The button works only when the row is unlocked and not yet owned. The price shows
        // whenever the item is not owned, even while locked.
        _actionButton.isEnabled = unlocked && _upgradeState == UpgradeState.E_UPGRADABLE;
        _pricePanel.gameObject.SetActive(_upgradeState == UpgradeState.E_UPGRADABLE);
    }

    public void Init(AbstractWeapon.EWeapon eWeapon, AbstractWeapon.EUpgradeType eUpgrade)
    {
        if (_hasBeenInitiliazed)
        {
            // This must run before _upgradeName changes, because Item reads it to find the old
            // item.
            Item.OwnedCountHasChanged -= OwnedCountHasChanged;
        }
        _actionButton = Utils.FindInChildren<UIButton>(this, "ActionButton");
        _locked = GetComponentInChildren<UpgradeItemLockedBFF>(true);
        _price = GetComponentInChildren<SerializedPriceEntry>(true);
        _starSprite = Utils.FindInChildren<UISprite>(this, "Star");
        _upgradeSprite = Utils.FindInChildren<UISprite>(this, "UpgradeSprite");
        _backgroundSprite = Utils.FindInChildren<UISprite>(this, "Background");
        _titleLabel = Utils.FindInChildren<UILabel>(this, "Title");
        _descLabel = Utils.FindInChildren<UILabel>(this, "Desc");
        _unlocked = Utils.FindInChildren<UIPanel>(this, "Unlocked");
        _locked.Init();
        _weaponType = eWeapon;
        _upgradeType = eUpgrade;
        _upgradeName = UpgradeShopName(eWeapon, eUpgrade);
        // When several UpgradeInfo entries match, the last one sets the texts. When none match,
        // the texts stay unchanged.
        foreach (AbstractWeapon.UpgradeInfo upgrade in AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon])
        {
            if (upgrade.eUpgrade == eUpgrade)
            {
                _titleLabel.text = Localization.Get(upgrade.name);
                _descLabel.text = Localization.Get(upgrade.name + "_DESC");
                _upgradeSprite.spriteName = upgrade.upradeSpriteName;
            }
        }
        _price.ShopEntry = Item;
        _hasBeenInitiliazed = true;
        Item.OwnedCountHasChanged += OwnedCountHasChanged;
    }

    private void OnDisable()
    {
        if (_hasBeenInitiliazed)
        {
            Item.OwnedCountHasChanged -= OwnedCountHasChanged;
        }
    }

    public void ActionButtonClick()
    {
        // The state and dependencies are checked again here, because this can be called while the
        // button would be disabled.
        if (_upgradeState == UpgradeState.E_UPGRADABLE && Item.DependenciesSatisfied())
        {
            Item.Buy();
            // After buying, Refresh updates the row directly. The owned-count handler also calls
            // Refresh.
            Refresh();
        }
    }

    private void DisplayStar(bool state)
    {
        _starSprite.enabled = state;
    }

    /// <summary>
    /// The shop item of a weapon's upgrade.
    /// </summary>
    public static string UpgradeShopName(AbstractWeapon.EWeapon eWeapon, AbstractWeapon.EUpgradeType eUpgrade)
    {
        // The enum part is the member name, so a weapon named "W" with E_AUTO_FIRE gives
        // "W.E_AUTO_FIRE". UpgradeItemLockedBFF recovers "W" by cutting at the first '.'.
        return AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon].name + "." + eUpgrade;
    }

    private Valbezo.ShopItem Item
    {
        get { return (Valbezo.ShopItem)Valbezo.Shop.kShopData[_upgradeName]; }
    }

    private void OwnedCountHasChanged(Valbezo.ShopItem item, int newCount)
    {
        Refresh();
    }

    /// <summary>
    /// E_UPGRADABLE is 0, so it is the value of _upgradeState before anything sets it.
    /// </summary>
    private enum UpgradeState
    {
        E_UPGRADABLE,
        E_UPGRADED
    }
}
