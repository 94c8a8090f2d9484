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

    /// <summary>
    /// Takes the slider as a parameter so the same method can work on either slider.
    /// </summary>
    void ToggleSound(UISlider slider)
    {
    }

    void OnMusicOffClick()
    {
    }

    void OnMusicMinusClick()
    {
    }

    void OnMusicPlusClick()
    {
    }

    void OnSoundOffClick()
    {
    }

    void OnSoundPlusClick()
    {

    }

    void OnSoundMinusClick()
    {
    }

    void OnQualityPlusClick()
    {
    }

    void OnQualityMinusClick()
    {
    }

    /// <summary>
    /// NGUI sliders report values between 0 and 1.
    /// </summary>
    void OnSliderQualityChange(float newval)
    {
    }
    void OnSliderSoundChange(float newval)
    {
    }

    void OnSliderMusicChange(float newval)
    {
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchMiddle()
    {
    }

    static public void RefreshIfOpened()
    {
    }

    void Refresh()
    {
    }

    // This function is here because I didn't find a way to have a signal from animation on iphone
    void onSwitchFinished()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    //---------------------------------

    void onClickHudControl()
    {
    }
    /// <summary>
    /// The new control setting arrives as a string.
    /// </summary>
    void UpdateScreenControlsprite(string newvalue)
    {
    }

    void OnSupportAMAClick()
    {
    }

    void OnNotificationClick()
    {
    }

    void UpdateNotificationButton()
    {
    }

 
}
