/*
 * Shows one weapon's upgrades. Init titles the screen and binds each child row to one of the
 * weapon's upgrades, hiding the rows past the upgrade count. Each switch into the screen refreshes
 * the rows, listens for the rifle auto-fire item's owned count, and shows the upgrade tutorial
 * step. Buying that item moves the tutorial to its back-to-map step; leaving the screen removes
 * the listener.
 */
using System.Collections.Generic;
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
        // Without true, inactive (hidden) rows are skipped.
        foreach (UpgradeScreenItemBFF row in GetComponentsInChildren<UpgradeScreenItemBFF>())
        {
            row.Refresh();
        }
        // The handler is added on every switch in and removed in onSwitchStartExit.
        RifleAutoFire.OwnedCountHasChanged += UpgradeRifleOwnedCountHasChanged;
        TutoMenuManagerBFF.Instance.DisplayTuto(TutoMenuManagerBFF.ETuto.E_UPGRADE);
        Valbezo.Analytics.Instance.SendView("menu/upgradeMenu");
    }

    private void UpgradeRifleOwnedCountHasChanged(Valbezo.ShopEntry upgradeItem, int newValue)
    {
        TutoMenuManagerBFF.Instance.HideTuto(TutoMenuManagerBFF.ETuto.E_UPGRADE);
        TutoMenuManagerBFF.Instance.DisplayTuto(TutoMenuManagerBFF.ETuto.E_BACK_TO_MAP);
        TutoManager.ShouldDisplayTutoUpgrade = false;
    }

    private void onSwitchStartExit()
    {
        RifleAutoFire.OwnedCountHasChanged -= UpgradeRifleOwnedCountHasChanged;
        TutoMenuManagerBFF.Instance.HideTuto(TutoMenuManagerBFF.ETuto.E_UPGRADE);
    }

    public void Init(AbstractWeapon.EWeapon eWeapon)
    {
        _eWeapon = eWeapon;
        AbstractWeapon.WeaponInfo weaponInfo = AbstractWeapon.weaponInfoByWeaponType[(int)eWeapon];
        _titleLabel.text = Localization.Get(weaponInfo.name);
        // For example, with 3 upgrades and 5 rows, rows 0 to 2 are initialised and rows 3 and 4
        // are hidden.
        List<AbstractWeapon.UpgradeInfo> upgrades = new List<AbstractWeapon.UpgradeInfo>(weaponInfo);
        UpgradeScreenItemBFF[] rows = GetComponentsInChildren<UpgradeScreenItemBFF>(true);
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].Hidden = i >= upgrades.Count;
            if (i < upgrades.Count)
            {
                rows[i].Init(eWeapon, upgrades[i].eUpgrade);
            }
        }
    }

    private static Valbezo.ShopItem RifleAutoFire
    {
        get { return (Valbezo.ShopItem)Valbezo.Shop.kShopData[UpgradeScreenItemBFF.UpgradeShopName(AbstractWeapon.EWeapon.E_SIMPLERIFLE, AbstractWeapon.EUpgradeType.E_AUTO_FIRE)]; }
    }
}
