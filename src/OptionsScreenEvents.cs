/*
 * Handles the options screen. It covers music and sound volume with sliders and off, plus and
 * minus buttons, and a quality slider with plus and minus. It also has an on-screen control
 * setting, a notification toggle and a support and about entry. A static instance lets the static
 * RefreshIfOpened reach the screen. OnEnable and OnDisable run as Unity activates and deactivates
 * the object.
 */
using Valbezo;
using UnityEngine;

public class OptionsScreenEvents : MonoBehaviour
{
    [SerializeField]
    private UISlider MusicSlide;

    [SerializeField]
    private UISlider SoundSlide;

    [SerializeField]
    private UISlider _QualitySlide;

    [SerializeField]
    private UILabel HUDOrientControlText;

    [SerializeField]
    private UILabel _QualityText;

    /// <summary>
    /// Step used by the plus and minus buttons, set in the Inspector; it is zero if left unset
    /// there.
    /// </summary>
    [SerializeField]
    private float _plusMinusDelta;

    [SerializeField]
    private UILabel _androidNotificationLabel;

    [SerializeField]
    private UILabel _supportAndAboutButtonLabel;

    [SerializeField]
    private UIPanel _aboutMenu;

    /// <summary>
    /// Starts true, so the notification setting begins as on.
    /// </summary>
    bool _androidNotificationState = true;
    /// <summary>
    /// Static, so the static RefreshIfOpened can reach an instance; it is null whenever no instance
    /// has set it.
    /// </summary>
    private static OptionsScreenEvents _instance = null;

    // The settings the screen keeps in the save, and the HUD control modes it cycles through.
    public const string kMusicVolumeKey = "MusicVolume";
    public const string kSoundVolumeKey = "SoundVolume";
    public const string kQualityKey = "GraphicLevel";
    private const string kHudControlKey = "HudControl";
    private const string kNotificationsKey = "Notifications";
    private const float kQualityLevelMax = 5f;
    private static readonly string[] kHudControls = { "T_HUD_RIGHT", "T_HUD_LEFT" };

    private System.Collections.Generic.Dictionary<UISlider, float> _valueBeforeOff = new System.Collections.Generic.Dictionary<UISlider, float>();

    /// <summary>
    /// Takes the slider as a parameter so the same method can work on either slider.
    /// </summary>
    void ToggleSound(UISlider slider)
    {
        if (slider.sliderValue == 0f)
        {
            slider.sliderValue = _valueBeforeOff.ContainsKey(slider) ? _valueBeforeOff[slider] : 1f;
        }
        else
        {
            _valueBeforeOff[slider] = slider.sliderValue;
            slider.sliderValue = 0f;
        }
    }

    void OnMusicOffClick()
    {
        ToggleSound(MusicSlide);
    }

    void OnMusicMinusClick()
    {
        MusicSlide.sliderValue -= _plusMinusDelta;
    }

    void OnMusicPlusClick()
    {
        MusicSlide.sliderValue += _plusMinusDelta;
    }

    void OnSoundOffClick()
    {
        ToggleSound(SoundSlide);
    }

    void OnSoundPlusClick()
    {
        SoundSlide.sliderValue += _plusMinusDelta;
    }

    void OnSoundMinusClick()
    {
        SoundSlide.sliderValue -= _plusMinusDelta;
    }

    void OnQualityPlusClick()
    {
        _QualitySlide.sliderValue += 1f / kQualityLevelMax;
    }

    void OnQualityMinusClick()
    {
        _QualitySlide.sliderValue -= 1f / kQualityLevelMax;
    }

    /// <summary>
    /// NGUI sliders report values between 0 and 1.
    /// </summary>
    void OnSliderQualityChange(float newval)
    {
        ValbezoGame.graphicLevel = Mathf.RoundToInt(newval * kQualityLevelMax);
        _QualityText.text = Localization.Get("T_QUALITY_" + ValbezoGame.graphicLevel);
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kQualityKey, ValbezoGame.graphicLevel);
        GraphConfigManagementBFF.GetConfigFromPlatform();
    }
    void OnSliderSoundChange(float newval)
    {
        AudioManager.SetVolume(newval);
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kSoundVolumeKey, newval);
    }

    void OnSliderMusicChange(float newval)
    {
        MusicManager.SetVolume(newval);
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kMusicVolumeKey, newval);
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {
        Refresh();
        Analytics.Instance.SendView("menu/optionsMenu");
    }

    static public void RefreshIfOpened()
    {
        if (_instance != null)
        {
            _instance.Refresh();
        }
    }

    void Refresh()
    {
        Valbezo.Game.UserSettings settings = ValbezoGame._Settings;
        MusicSlide.sliderValue = settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kMusicVolumeKey, 1f);
        SoundSlide.sliderValue = settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kSoundVolumeKey, 1f);
        _QualitySlide.sliderValue = (float)settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kQualityKey, ValbezoGame.graphicLevel) / kQualityLevelMax;
        _QualityText.text = Localization.Get("T_QUALITY_" + Mathf.RoundToInt(_QualitySlide.sliderValue * kQualityLevelMax));
        HUDOrientControlText.text = Localization.Get(settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kHudControlKey, kHudControls[0]));
        _androidNotificationState = settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kNotificationsKey, true);
        UpdateNotificationButton();
        _supportAndAboutButtonLabel.text = Localization.Get(Application.platform == RuntimePlatform.Android ? "T_SUPPORT" : "T_ABOUT");
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchFinished()
    {
        // From here the sliders apply what they are moved to.
        MusicSlide.onValueChange = OnSliderMusicChange;
        SoundSlide.onValueChange = OnSliderSoundChange;
        _QualitySlide.onValueChange = OnSliderQualityChange;
    }

    void OnEnable()
    {
        _instance = this;
        Refresh();
    }

    void OnDisable()
    {
        _instance = null;
        ValbezoGame.SaveGame();
    }

    //---------------------------------

    void onClickHudControl()
    {
        string current = ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kHudControlKey, kHudControls[0]);
        UpdateScreenControlsprite(kHudControls[(System.Array.IndexOf(kHudControls, current) + 1) % kHudControls.Length]);
    }
    /// <summary>
    /// The new control setting arrives as a string.
    /// </summary>
    void UpdateScreenControlsprite(string newvalue)
    {
        HUDOrientControlText.text = Localization.Get(newvalue);
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kHudControlKey, newvalue);
    }

    void OnSupportAMAClick()
    {
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, _aboutMenu, ETransitionType.Movement);
    }

    void OnNotificationClick()
    {
        _androidNotificationState = !_androidNotificationState;
        ValbezoGame._Settings.SetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, kNotificationsKey, _androidNotificationState);
        if (!_androidNotificationState)
        {
            LocalNotification.Instance.DeleteAllNotifications();
        }
        UpdateNotificationButton();
    }

    void UpdateNotificationButton()
    {
        _androidNotificationLabel.text = Localization.Get(_androidNotificationState ? "T_ON" : "T_OFF");
        _androidNotificationLabel.transform.parent.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
    }

 
}
