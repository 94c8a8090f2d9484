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
        }
    }

    private void OnEnable()
    {
    }

    private void Unlock(bool unlocked)
    {
    }

    public void Refresh()
    {
    }

    public void Init(AbstractWeapon.EWeapon eWeapon, AbstractWeapon.EUpgradeType eUpgrade)
    {
    }

    private void OnDisable()
    {
    }

    public void ActionButtonClick()
    {
    }

    private void DisplayStar(bool state)
    {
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
