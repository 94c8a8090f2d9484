using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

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

    /// <summary>
    /// The weapon instance equipped for each gesture
    /// </summary>
    private Dictionary<AbstractWeapon.EWeaponType, AbstractWeapon> _equippedWeapons = new Dictionary<AbstractWeapon.EWeaponType, AbstractWeapon>();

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

    /// <summary>
    /// Creates the weapon of each gesture, and marks the exit of the scene
    /// </summary>
    private void Start()
    {
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        Equip(_tapWeapon, AbstractWeapon.EWeaponType.E_TAP);
        Equip(_longpressWeapon, AbstractWeapon.EWeaponType.E_LONGPRESS);
        Equip(_doublelongpressWeapon, AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS);
        Equip(_doubleslideWeapon, AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE);
    }

    private void OnStartExitScene()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _registeredOnExitScene = true;
    }

    private void ResetEquippedDoubleLongPressWeapon()
    {
        Equip(_doubleLongPressEquippedWeaponBeforeDedeLaBraise, AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS);
    }

    private GameObject Prefab(AbstractWeapon.EWeapon eWeapon)
    {
        switch (eWeapon)
        {
            case AbstractWeapon.EWeapon.E_SIMPLERIFLE: return _simpleRifle;
            case AbstractWeapon.EWeapon.E_SHOTGUN: return _shotGun;
            case AbstractWeapon.EWeapon.E_MORTAR: return _mortar;
            case AbstractWeapon.EWeapon.E_GRENADE: return _grenade;
            case AbstractWeapon.EWeapon.E_MACHINEGUN: return _machinegun;
            case AbstractWeapon.EWeapon.E_FLAMETHROWER: return _flamethrower;
            case AbstractWeapon.EWeapon.E_NAPALM: return _napalm;
            case AbstractWeapon.EWeapon.E_BOMBTRAIL: return _bombtrail;
            default: return null;
        }
    }

    /// <summary>
    /// Replaces the weapon of the gesture by a new instance of eWeapon, registered in the scene.
    /// </summary>
    private void Equip(AbstractWeapon.EWeapon eWeapon, AbstractWeapon.EWeaponType mode)
    {
        AbstractWeapon weapon;
        if (_equippedWeapons.TryGetValue(mode, out weapon))
        {
            if (weapon.Type == eWeapon)
                return;
            weapon.EnableInput(false);
            InGameScene.Instance.AbstractWeaponDictionary.Remove(weapon.Type);
            Destroy(weapon.gameObject);
            _equippedWeapons.Remove(mode);
        }

        switch (mode)
        {
            case AbstractWeapon.EWeaponType.E_TAP: _tapWeapon = eWeapon; break;
            case AbstractWeapon.EWeaponType.E_LONGPRESS: _longpressWeapon = eWeapon; break;
            case AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS: _doublelongpressWeapon = eWeapon; break;
            case AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE: _doubleslideWeapon = eWeapon; break;
        }

        GameObject prefab = Prefab(eWeapon);
        if (prefab == null)
            return;
        weapon = ((GameObject)Instantiate(prefab, transform.position, transform.rotation)).GetComponent<AbstractWeapon>();
        weapon.transform.parent = transform;
        _equippedWeapons[mode] = weapon;
        InGameScene.Instance.AbstractWeaponDictionary[eWeapon] = weapon;
        if (eWeapon == AbstractWeapon.EWeapon.E_MACHINEGUN && textureCooling != null)
            weapon.Magazine.magazineProperties.bulletCountChanged += FollowCooling;
        StartCoroutine(ApplyOwnedUpgrades(weapon));
    }

    /// <summary>
    /// Upgrades the weapon once it has started, with each upgrade the player owns for it.
    /// </summary>
    private IEnumerator ApplyOwnedUpgrades(AbstractWeapon weapon)
    {
        yield return null;
        if (weapon == null)
            yield break;
        foreach (AbstractWeapon.EUpgradeType eUpgrade in Enum.GetValues(typeof(AbstractWeapon.EUpgradeType)))
        {
            if (AbstractWeapon.IsUpgradeOwned(weapon.Type, eUpgrade))
                weapon.Upgrade(eUpgrade);
        }
    }

    #region Tutorial
    /// <summary>
    /// Cooling gauge of the machine gun; at 0 the gun has stopped.
    /// </summary>
    public UISlider textureCooling;

    private void FollowCooling(int currentNbShell, int maxNbShell)
    {
        textureCooling.value = (float)currentNbShell / maxNbShell;
    }

    /// <summary>
    /// The projectile weapon the player is using now.
    /// </summary>
    public WeaponTapProjectile GetCurrentProjectile()
    {
        AbstractWeapon weapon;
        _equippedWeapons.TryGetValue(AbstractWeapon.EWeaponType.E_TAP, out weapon);
        return weapon as WeaponTapProjectile;
    }

    /// <summary>
    /// The long-press weapon the player is using now.
    /// </summary>
    public WeaponParabolicExplosive GetCurrentLongPressWeapon()
    {
        AbstractWeapon weapon;
        _equippedWeapons.TryGetValue(AbstractWeapon.EWeaponType.E_LONGPRESS, out weapon);
        return weapon as WeaponParabolicExplosive;
    }
    #endregion

    /// <summary>
    /// Equips the weapon of the wheel item (or the DedeLaBraise weapon when item is null) for the
    /// gesture of mode.
    /// </summary>
    public void ActionMode(WeaponWheelData.WheelItem item, AbstractWeapon.EWeaponType mode)
    {
        if (item != null)
        {
            Equip(item.originalWeapon.weapon, mode);
            return;
        }
        AbstractWeapon.EWeapon dedeLaBraise = WindowControlWeapon.DedeLaBraise.weapon;
        if (mode == AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS && _doublelongpressWeapon != dedeLaBraise)
            _doubleLongPressEquippedWeaponBeforeDedeLaBraise = _doublelongpressWeapon;
        Equip(dedeLaBraise, mode);
    }

    private void ActionModePowerEquipped(WeaponWheelData.WheelItem equippedItem)
    {
        ActionMode(equippedItem, equippedItem.originalWeapon.GetMode());
    }
}
