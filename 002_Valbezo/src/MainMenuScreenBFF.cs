using UnityEngine;

/// <summary>
/// Main menu screen. The serialized panels, navigations and buttons are assigned in the Unity
/// Inspector, not in code.
/// </summary>
public class MainMenuScreenBFF : MonoBehaviour
{
    [SerializeField]
    private UIPanel nextPanel;
    [SerializeField]
    private UIPanel mapPanel;
    [SerializeField]
    private UIPanel achievementsPanel;
    [SerializeField]
    private UIPanel leaderboardsPanel;
    [SerializeField]
    private UIPanel windowsXboxPanel;
    [SerializeField]
    private UINavigation backNavigation;
    [SerializeField]
    private UINavigation optionNavigation;
    [SerializeField]
    private UINavigation facebookNavigation;
    [SerializeField]
    private SocialBarBFF socialBar;
    [SerializeField]
    private GameObject achievementsBtn;
    [SerializeField]
    private GameObject leaderboardsBtn;
    [SerializeField]
    private GameObject panelGooglePlus;
    [SerializeField]
    private UILabel panelGooglePlusAchievementsLabel;
    [SerializeField]
    private UILabel panelGooglePlusLeaderboradsLabel;
    [SerializeField]
    private AbstractValbezoPopup panelGoogleRegisterPopup;
    [SerializeField]
    private AnchorCenter anchorCenter;
    [SerializeField]
    private GameObject _unlockAllMissions;
    [SerializeField]
    private GameObject _unlockAllWeapons;
    [SerializeField]
    private GameObject _enableTuto;
    /// <summary>
    /// These three flags are not serialized, so they start false every time the component is
    /// created.
    /// </summary>
    private bool _bUnlockAllMissions;
    private bool _bUnlockAllWeapons;
    private bool _bEnableTuto;

    /// <summary>
    /// This is static, so its value is shared by every instance and stays set across scene loads
    /// until the app restarts.
    /// </summary>
    public static bool fromMissions;

    /// <summary>
    /// Static, so it outlives this screen and any scene reload. It resets only when the process
    /// starts again.
    /// </summary>
    private static bool _hasAlreadySeenMainScreen;

    /// <summary>
    /// These properties are write-only: callers can set the values but cannot read them back
    /// through the property.
    /// </summary>
    private bool UnlockAllMissions
    {
        set
        {
        }
    }

    private bool UnlockAllWeapons
    {
        set
        {
        }
    }

    private bool EnableTuto
    {
        set
        {
        }
    }

    private void RefreshXboxButtons()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnUnlockAllMissionsClick()
    {
    }

    private void OnUnlockAllWeaponsClick()
    {
    }

    private void OnEnableTutoClick()
    {
    }

    private void OnXboxClick()
    {
    }

    private void OnXboxLoginClick()
    {
    }

    private void OnGoToAchievements()
    {
    }

    private void OnGoToLeaderboards()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnTermsCriteriaMet()
    {
    }

    private void GoToMapOrGame(GameObject titleMenu)
    {
    }

    private void onSwitchStartExit()
    {
    }

    public void onGoogleLoginClick()
    {
    }

    public void HandleGameCenterButtons()
    {
    }

    private void onSwitchMiddle()
    {
    }

    private void onSwitchFinished()
    {
    }

    private static void OnLoginResult(bool res)
    {
    }

    private void OnGameCenterResult(Valbezo.EUserGameCenterResult result)
    {
    }
}
