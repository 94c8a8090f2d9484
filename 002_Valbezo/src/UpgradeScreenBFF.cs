using UnityEngine;

public class UpgradeScreenBFF : MonoBehaviour
{
    [SerializeField]
    private UILabel _titleLabel;
    /// <summary>
    /// [HideInInspector] hides the field in the Inspector, but Unity still serializes it.
    /// </summary>
    [HideInInspector]
    public UIPanel backButtonDestination;
    [SerializeField]
    private UIPanel _mapMenuPanel;

    /// <summary>
    /// Defaults to the EWeapon member with value 0 until Init assigns it.
    /// </summary>
    private AbstractWeapon.EWeapon _eWeapon;

    private void onSwitchMiddle()
    {
    }

    private void UpgradeRifleOwnedCountHasChanged(Valbezo.ShopEntry upgradeItem, int newValue)
    {
    }

    private void onSwitchStartExit()
    {
    }

    public void Init(AbstractWeapon.EWeapon eWeapon)
    {
    }
}
