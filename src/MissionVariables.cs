/*
 * Keeps the weapon equipped on each of four touch gestures, as a singleton that lives across scene
 * loads. Awake makes the newest instance win and keeps it past loads. Start reads each gesture's
 * saved weapon from PlayerPrefs under a key from the config. The static Equipped* setters change
 * the field and raise equipmentHasChanged but save nothing. SetCurrentEquippedWeapon saves to
 * PlayerPrefs and changes the field without raising the event. The static getters and setters use
 * _instance and throw before any instance has woken.
 */
using Valbezo;
using UnityEngine;

public class MissionVariables : MonoBehaviour
{
    #region Members

    private bool _init;

    [HideInInspector] public WaveManager.EMission nextMission;
    [HideInInspector] public string nextMap;

    private AbstractWeapon.EWeapon _eWeaponTap;
    private AbstractWeapon.EWeapon _eWeaponLongPress;
    private AbstractWeapon.EWeapon _eWeaponDoubleFingerSlide;
    private AbstractWeapon.EWeapon _eWeaponDoubleLongPress;

    /// <summary>
    /// Static keys shared by every instance, filled from the config in Start; null before then.
    /// </summary>
    private static string _weaponTapSaveEntryKey;
    private static string _weaponLongPressSaveEntryKey;
    private static string _weaponDoubleFingerSlideSaveEntryKey;
    private static string _weaponDoubleLongPressSaveEntryKey;
    #endregion


    private static MissionVariables _instance = null;

    public static MissionVariables Instance
    {
        get { return _instance; }
    }

    public static event System.Action<AbstractWeapon.EWeaponType, AbstractWeapon.EWeapon> equipmentHasChanged;
    #region Unity
    private void Awake()
    {
        // An older instance loses its whole object; the newest one is kept.
        if (_instance != null)
        {
            DestroyObject(_instance.gameObject);
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Shop.equippedItemHadChanged += WeaponOwnedCountHasChanged;

        _weaponTapSaveEntryKey = GalaxyConfig.inst.appScreen.wpEquipement.wpTapSaveEntryKey;
        _weaponLongPressSaveEntryKey = GalaxyConfig.inst.appScreen.wpEquipement.wpLongPressSaveEntryKey;
        _weaponDoubleFingerSlideSaveEntryKey = GalaxyConfig.inst.appScreen.wpEquipement.wpDoubleFingerSaveEntryKey;
        _weaponDoubleLongPressSaveEntryKey = GalaxyConfig.inst.appScreen.wpEquipement.wpDoubleLongPressSaveEntryKey;

        bool customized = false;
        // An absent key gives the default weapon. A stored value other than the default is not
        // used: the field goes back to the default and the settings are marked as customized.
        // Example: if the tap key holds EP96's value, the tap weapon is set back to ERebelLaser.
        _eWeaponTap = (AbstractWeapon.EWeapon)PlayerPrefs.GetInt(_weaponTapSaveEntryKey, (int)AbstractWeapon.EWeapon.ERebelLaser);
        if(_eWeaponTap != AbstractWeapon.EWeapon.ERebelLaser)
        {
            customized = true;
            // The saved value stays in PlayerPrefs, so the same difference is found again at each
            // Start.
            _eWeaponTap = AbstractWeapon.EWeapon.ERebelLaser;
        }

        _eWeaponLongPress = (AbstractWeapon.EWeapon)PlayerPrefs.GetInt(_weaponLongPressSaveEntryKey, (int)AbstractWeapon.EWeapon.EP96);
        if (_eWeaponLongPress != AbstractWeapon.EWeapon.EP96)
        {
            customized = true;
            _eWeaponLongPress = AbstractWeapon.EWeapon.EP96;
        }

        _eWeaponDoubleFingerSlide = (AbstractWeapon.EWeapon)PlayerPrefs.GetInt(_weaponDoubleFingerSlideSaveEntryKey, (int)AbstractWeapon.EWeapon.EM20);
        if (_eWeaponDoubleFingerSlide != AbstractWeapon.EWeapon.EM20)
        {
            customized = true;
            _eWeaponDoubleFingerSlide = AbstractWeapon.EWeapon.EM20;
        }

        _eWeaponDoubleLongPress = (AbstractWeapon.EWeapon)PlayerPrefs.GetInt(_weaponDoubleLongPressSaveEntryKey, (int)AbstractWeapon.EWeapon.EHomingLaser);
        if (_eWeaponDoubleLongPress != AbstractWeapon.EWeapon.EHomingLaser)
        {
            customized = true;
            _eWeaponDoubleLongPress = AbstractWeapon.EWeapon.EHomingLaser;
        }

        if(customized)
        {
            Valbezo.Game.UserSettings.Instance.MarkAsCustomized();
        }
    }

    void OnDestroy()
    {
        // The Shop event is static, so without this the destroyed instance would stay subscribed.
        Shop.equippedItemHadChanged -= WeaponOwnedCountHasChanged;
    }


    private void WeaponOwnedCountHasChanged(ShopEntry weaponItem, int newOwnedCount)
    {
    }

    #endregion

    #region Static Methods for setting

    /// <summary>
    /// Write-only; a type outside the four logs an error and changes nothing.
    /// </summary>
    private AbstractWeapon.EWeapon this[AbstractWeapon.EWeaponType eWeaponType]
    {
        set
        {
            switch(eWeaponType)
            {
                case AbstractWeapon.EWeaponType.E_TAP:
                    _eWeaponTap = value;
                    break;
                case AbstractWeapon.EWeaponType.E_LONGPRESS:
                    _eWeaponLongPress = value;
                    break;
                case AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE:
                    _eWeaponDoubleFingerSlide = value;
                    break;
                case AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS:
                    _eWeaponDoubleLongPress = value;
                    break;
                default:
                    Debug.LogError("Error - Unknow weapon");
                    break;
            }
        }
    }


    /// <summary>
    /// The field changes before the event fires, so handlers that read the Equipped properties see
    /// the new weapon.
    /// </summary>
    private static void SetEquippedWeaponByType(AbstractWeapon.EWeaponType eWeaponType, AbstractWeapon.EWeapon eWeapon)
    {
        _instance[eWeaponType] = eWeapon;

        // With no subscribers the event is null.
        if(equipmentHasChanged != null)
        {
            equipmentHasChanged(eWeaponType, eWeapon);
        }
    }


    /// <summary>
    /// The equipped weapon of each gesture; setting one forwards to SetEquippedWeaponByType with its
    /// gesture type.
    /// </summary>
    public static AbstractWeapon.EWeapon EquippedDoubleFingerSlideWeapon
    {
        get { return _instance._eWeaponDoubleFingerSlide; }
        set
        {  SetEquippedWeaponByType(AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE, value); }
    }


    public static AbstractWeapon.EWeapon EquippedDoubleLongPressWeapon
    {
        get { return _instance._eWeaponDoubleLongPress; }
        set
        { SetEquippedWeaponByType(AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS, value); }
    }

    public static AbstractWeapon.EWeapon EquippedLongPressWeapon
    {
        get { return _instance._eWeaponLongPress; }
        set
        { SetEquippedWeaponByType(AbstractWeapon.EWeaponType.E_LONGPRESS, value); }
    }

    public static AbstractWeapon.EWeapon EquippedTapWeapon
    {
        get { return _instance._eWeaponTap; }
        set { SetEquippedWeaponByType(AbstractWeapon.EWeaponType.E_TAP, value); }
    }

    /// <summary>
    /// PlayerPrefs.Save writes to disk at once. No event is raised here, and an unknown type does
    /// nothing and logs nothing.
    /// </summary>
    public static void SetCurrentEquippedWeapon(AbstractWeapon.EWeaponType eWeaponType, AbstractWeapon.EWeapon eWeapon)
    {
        switch (eWeaponType)
        {
            case AbstractWeapon.EWeaponType.E_TAP:
                PlayerPrefs.SetInt(_weaponTapSaveEntryKey, (int)eWeapon);
                PlayerPrefs.Save();
                _instance._eWeaponTap = eWeapon;
                break;
            case AbstractWeapon.EWeaponType.E_LONGPRESS:
                PlayerPrefs.SetInt(_weaponLongPressSaveEntryKey, (int)eWeapon);
                PlayerPrefs.Save();
                _instance._eWeaponLongPress = eWeapon;
                break;
            case AbstractWeapon.EWeaponType.E_DOUBLEFINGERSLIDE:
                PlayerPrefs.SetInt(_weaponDoubleFingerSlideSaveEntryKey, (int)eWeapon);
                PlayerPrefs.Save();
                _instance._eWeaponDoubleFingerSlide = eWeapon;
                break;
            case AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS:
                PlayerPrefs.SetInt(_weaponDoubleLongPressSaveEntryKey, (int)eWeapon);
                PlayerPrefs.Save();
                _instance._eWeaponDoubleLongPress = eWeapon;
                break;
            default:
                break;
        }
    }

    #endregion
}
