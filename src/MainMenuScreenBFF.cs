/*
 * Drives the main menu. Start shows the three debug toggles only in debug builds, shows the Xbox
 * panel only on MetroPlayerX86, and sets the sign-in buttons. Button handlers either switch panels
 * through NavigationManager.LaunchSwitchStatic or, on iPhone, open the UserGameCenter achievements
 * and leaderboards UI. When the menu is enabled with the static fromMissions flag set, it skips
 * itself and goes to the map or to the first tutorial mission; onSwitchStartExit clears that flag.
 * Sign-in results, the TermsCOPPA criteria event and each switch into the screen all end in
 * HandleGameCenterButtons, so button visibility follows the current sign-in state.
 */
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
    /// The debug toggles; the map reads the missions one.
    /// </summary>
    public bool UnlockAllMissions
    {
        // Setting this changes no tile at once. MapMenuScreenBFF reads it in
        // ActivateOrNotAllMissionsByDefault during its next onSwitchMiddle.
        get { return _bUnlockAllMissions; }
        set
        {
            _bUnlockAllMissions = value;
            ShowToggle(_unlockAllMissions, value);
        }
    }

    /// <summary>
    /// Turning this on gives every weapon in weaponInfoByWeaponType an owned count of 1. Turning it
    /// off only clears the flag and the check mark; owned counts stay as they are.
    /// </summary>
    private bool UnlockAllWeapons
    {
        set
        {
            _bUnlockAllWeapons = value;
            ShowToggle(_unlockAllWeapons, value);
            if (value)
            {
                // Each weapon's name is its key in Valbezo.Shop.kShopData, and the entry is cast
                // to Valbezo.ShopItem.
                foreach (AbstractWeapon.WeaponInfo weaponInfo in AbstractWeapon.weaponInfoByWeaponType)
                {
                    ((Valbezo.ShopItem)Valbezo.Shop.kShopData[weaponInfo.name]).SetOwnedCount(1);
                }
            }
        }
    }

    /// <summary>
    /// Turning this on re-arms both tutorial missions and the tank upgrade tutorial, and clears the
    /// stored MenuTutoDone. TutoMenuManagerBFF.Start then activates the menu tutorial again, unless
    /// the first tutorial mission is still pending. Turning it off leaves those flags as they are.
    /// </summary>
    private bool EnableTuto
    {
        set
        {
            _bEnableTuto = value;
            ShowToggle(_enableTuto, value);
            if (value)
            {
                GameData.GetInstance().launchTutoMission1 = true;
                GameData.GetInstance().launchTutoMission2 = true;
                GameData.GetInstance().displayTutoUpgradingTank = true;
                TutoMenuManagerBFF.MenuTutoDone = false;
            }
        }
    }

    private void RefreshXboxButtons()
    {
        windowsXboxPanel.gameObject.SetActive(Application.platform == RuntimePlatform.MetroPlayerX86);
    }

    private void Awake()
    {
    }

    private void Start()
    {
        _unlockAllMissions.SetActive(Debug.isDebugBuild);
        _unlockAllWeapons.SetActive(Debug.isDebugBuild);
        _enableTuto.SetActive(Debug.isDebugBuild);
        RefreshXboxButtons();
        // This sets the first state of the buttons. onSwitchMiddle, the TermsCOPPA event and the
        // sign-in callbacks refresh them later.
        HandleGameCenterButtons();
    }

    /// <summary>
    /// Each click handler flips its flag through the property, so the check mark and any side
    /// effects follow.
    /// </summary>
    private void OnUnlockAllMissionsClick()
    {
        UnlockAllMissions = !_bUnlockAllMissions;
    }

    private void OnUnlockAllWeaponsClick()
    {
        UnlockAllWeapons = !_bUnlockAllWeapons;
    }

    private void OnEnableTutoClick()
    {
        EnableTuto = !_bEnableTuto;
    }

    private void OnXboxClick()
    {
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, windowsXboxPanel, ETransitionType.Fade);
    }

    private void OnXboxLoginClick()
    {
        // The callback refreshes the buttons, and it queues the register popup when the result is
        // UGCR_ServiceUnavailable.
        Valbezo.UserGameCenter.Instance.SignIn(OnGameCenterResult);
    }

    private void OnGoToAchievements()
    {
        // On iPhone the UserGameCenter UI is used instead of the in-game panel. The same split is
        // used for leaderboards below.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Valbezo.UserGameCenter.Instance.ShowAchievementsUI();
        }
        else
        {
            NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, achievementsPanel, ETransitionType.Movement);
        }
    }

    private void OnGoToLeaderboards()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Valbezo.UserGameCenter.Instance.ShowAllLeaderboardsUI();
        }
        else
        {
            NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, leaderboardsPanel, ETransitionType.Movement);
        }
    }

    private void OnEnable()
    {
        // The handler is added here and removed in OnDisable, so a disabled menu gets no
        // TermsCOPPA callbacks and no handler is added twice.
        Valbezo.TermsCOPPA.OnCriteriaMetEvent += OnTermsCriteriaMet;
        // Back from a mission: straight to the map.
        if (fromMissions)
        {
            FindObjectOfType<InterstitialManager>().BackFromInGame();
            // fromMissions stays true until onSwitchStartExit runs, which happens when this switch
            // leaves the screen.
            GoToMapOrGame(null);
        }
    }

    private void OnDisable()
    {
        Valbezo.TermsCOPPA.OnCriteriaMetEvent -= OnTermsCriteriaMet;
    }

    private void OnTermsCriteriaMet()
    {
        HandleGameCenterButtons();
    }

    /// <summary>
    /// If the first tutorial mission is pending, this loads the first map's scene in E_MISSION_EASY
    /// and never shows the map. nextMap must be set before StartLoadingLevel, which is given that
    /// value.
    /// </summary>
    private void GoToMapOrGame(GameObject titleMenu)
    {
        if (TutoManager.ShouldLaunchTutoMission1)
        {
            MissionVariables.Instance.nextMap = StaticGameData.mapInfos[0].mapName;
            MissionVariables.Instance.nextMission = WaveManager.EMission.E_MISSION_EASY;
            LoadingSceneManager.StartLoadingLevel(MissionVariables.Instance.nextMap);
        }
        else
        {
            NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, mapPanel, ETransitionType.Movement);
        }
    }

    private void onSwitchStartExit()
    {
        // Clearing fromMissions on exit means the next time this menu is enabled, it shows itself
        // normally.
        socialBar.gameObject.SetActive(false);
        fromMissions = false;
    }

    public void onGoogleLoginClick()
    {
        // Only UGCR_OK counts as signed in; every other result is passed on as false.
        Valbezo.UserGameCenter.Instance.SignIn(result => OnLoginResult(result == Valbezo.EUserGameCenterResult.UGCR_OK));
    }

    public void HandleGameCenterButtons()
    {
        bool signedIn = Valbezo.UserGameCenter.Instance.IsSignedIn();
        achievementsBtn.SetActive(signedIn);
        leaderboardsBtn.SetActive(signedIn);
        // panelGooglePlus shows only on Android while the player is signed out. Once the player
        // signs in, it is replaced by the two buttons.
        panelGooglePlus.SetActive(Application.platform == RuntimePlatform.Android && !signedIn);
    }

    private void onSwitchMiddle()
    {
        Valbezo.Analytics.Instance.SendView("menu/mainMenu");
        socialBar.gameObject.SetActive(true);
        HandleGameCenterButtons();
    }

    private void onSwitchFinished()
    {
        _hasAlreadySeenMainScreen = true;
    }

    /// <summary>
    /// This is static, so it finds the menu with FindObjectOfType instead of using this. A failed
    /// sign-in changes nothing.
    /// </summary>
    private static void OnLoginResult(bool signedIn)
    {
        if (signedIn)
        {
            TopBannerScreenEvents.CheckName(true);
            MainMenuScreenBFF mainMenu = FindObjectOfType<MainMenuScreenBFF>();
            mainMenu.panelGooglePlusAchievementsLabel.text = Localization.Get("T_ACHIEVEMENTS");
            mainMenu.panelGooglePlusLeaderboradsLabel.text = Localization.Get("T_LEADERBOARDS");
            mainMenu.HandleGameCenterButtons();
        }
    }

    /// <summary>
    /// The buttons are refreshed for every result, not only a successful one.
    /// </summary>
    private void OnGameCenterResult(Valbezo.EUserGameCenterResult result)
    {
        HandleGameCenterButtons();
        if (result == Valbezo.EUserGameCenterResult.UGCR_ServiceUnavailable)
        {
            NotificationsManager.AddPopup(panelGoogleRegisterPopup, null, null);
        }
    }

    // A debug toggle shows its check mark while on.
    private static void ShowToggle(GameObject toggle, bool on)
    {
        // GetComponentInChildren searches the toggle itself before its children and includes
        // inactive ones. The first UISprite it finds is treated as the check mark.
        toggle.GetComponentInChildren<UISprite>(true).enabled = on;
    }
}
