using UnityEngine;
using System;

/// <summary>
/// Instantiator handling all assets related for weapons
/// </summary>
public partial class WeaponInstantiator : MonoBehaviour
{
    /// <summary>
    /// Got to do this port: uses an enum to describe each weapon category
    /// </summary>
    [SerializeField]
    private AbstractWeapon.EWeapon _tapWeapon;
    /// <summary>
    /// One weapon category per gesture: tap, long press, double long press and double slide.
    /// </summary>
    [SerializeField]
    private AbstractWeapon.EWeapon _longpressWeapon;
    [SerializeField]
    private AbstractWeapon.EWeapon _doublelongpressWeapon;
    [SerializeField]
    private AbstractWeapon.EWeapon _doubleslideWeapon;

    /// <summary>
    /// Port to enum
    /// </summary>
    [SerializeField]
    private GameObject _simpleRifle;
    [SerializeField]
    private GameObject _shotGun;
    [SerializeField]
    private GameObject _mortar;
    [SerializeField]
    private GameObject _grenade;
    [SerializeField]
    private GameObject _machinegun;
    [SerializeField]
    private GameObject _flamethrower;
    [SerializeField]
    private GameObject _napalm;
    [SerializeField]
    private GameObject _bombtrail;

    /// <summary>
    /// Weapon equipped on double long press before Dede la Braise
    /// </summary>
    private AbstractWeapon.EWeapon _doubleLongPressEquippedWeaponBeforeDedeLaBraise;

    /// <summary>
    /// Set when the scene has started to exit
    /// </summary>
    private bool _registeredOnExitScene = false;

    private static WeaponInstantiator _instance = null;

    public static WeaponInstantiator Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Finish to destroy singleton
    /// </summary>
    private void OnDestroy()
    {
        // Unregisters only after the scene exit signal. This must stay paired with the Register in
        // Awake.
        if(_registeredOnExitScene)
        {
            WeaponWheelData.Instance.weaponHasChangedEvent.Unregister(ActionModePowerEquipped);
            _registeredOnExitScene = false;
        }
    }

    /// <summary>
    /// Setup the singleton
    /// </summary>
    private void Awake()
    {
        _instance = this;
        // From Awake on, ActionModePowerEquipped runs on every weapon wheel change.
        WeaponWheelData.Instance.weaponHasChangedEvent.Register(ActionModePowerEquipped);
    }

    private void ResetEquippedDoubleLongPressWeapon()
    {
    }

    #region Tutorial
    /// <summary>
    /// Cooling gauge of the machine gun; at 0 the gun has stopped.
    /// </summary>
    public UISlider textureCooling;

    /// <summary>
    /// The projectile weapon the player is using now.
    /// </summary>
    public WeaponTapProjectile GetCurrentProjectile()
    {
        throw new NotImplementedException();
    }
    #endregion

    /// <summary>
    /// Equips the weapon of the wheel item (or the DedeLaBraise weapon when item is null) for the
    /// gesture of mode.
    /// </summary>
    public void ActionMode(WeaponWheelData.WheelItem item, AbstractWeapon.EWeaponType mode)
    {
        throw new NotImplementedException();
    }

    private void ActionModePowerEquipped(WeaponWheelData.WheelItem equippedItem)
    {
        throw new NotImplementedException();
    }
}
