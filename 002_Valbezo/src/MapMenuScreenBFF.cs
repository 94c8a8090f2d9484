using System;
using System.Runtime.CompilerServices;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Map screen. The map panels, navigations and tutorial manager come from the Inspector.
/// </summary>
public class MapMenuScreenBFF : MonoBehaviour
{
    [SerializeField]
    private UIPanel StartPanel;
    [SerializeField]
    private UIPanel SurvivalPanel;
    [SerializeField]
    private UIPanel MainMenuPanel;
    [SerializeField]
    private UIPanel NotYetAvailableSurvivalPanel;
    [SerializeField]
    private AbstractValbezoPopup _simpleTextPopupPrefab;
    [SerializeField]
    private UIPanel briefingScreen;
    [SerializeField]
    private DailyGiftBFF dailyGift;
    [SerializeField]
    private UINavigation backNavigation;
    [SerializeField]
    private UINavigation optionNavigation;
    [SerializeField]
    private UINavigation facebookNavigation;
    [SerializeField]
    private UIPanel _europeMap;
    [SerializeField]
    private UIPanel _russianMap;
    /// <summary>
    /// Not serialized, so it stays null until code assigns one of the two map panels.
    /// </summary>
    private UIPanel _currentMapPanel;
    [SerializeField]
    private SocialBarBFF socialBar;
    [SerializeField]
    private TutoMenuManagerBFF _tutoMenuManager;
    private bool _bStartLoading;

    /// <summary>
    /// Static, so every MapMenuScreenBFF shares this single field.
    /// </summary>
    private static MapMenuScreenBFF _instance;

    /// <summary>
    /// A static event keeps every handler and its target object alive. A listener must remove its
    /// handler before it is destroyed.
    /// </summary>
    public static event Action SceneIsReady
    {
        // Synchronized on a static accessor locks on the type. Concurrent add and remove calls
        // therefore cannot interleave.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
        }
    }

    private void Awake()
    {
    }

    public static void RaiseSceneIsReadyEvent()
    {
    }

    private void Update()
    {
    }

    private void UpdateRecapPanel(string levelName, UIPanel folderPanel)
    {
    }

    private void ActivateOrNotAllMissionsByDefault()
    {
    }

    private void EnableAllMissions(UIMapTileBFF.EMapTileState state)
    {
    }

    private void CenterOnCurrentMissionAndSelectIt()
    {
    }

    

    private void onSwitchStartExit()
    {
    }

    private void onSwitchMiddle()
    {
    }

    private void onSwitchFinished()
    {
    }

    private void SetDragBounds()
    {
    }

    private void EnableScreen()
    {
    }

    /// <summary>
    /// Start panel slide state is not serialized, so every value starts at zero.
    /// </summary>
    private float _startPannelBaseXPosition;
    private float _startPannelHiddenXDelta;
    private float _startPannelHiddenXPosition;
    private float _movingStartPannelXSpeed;
    private float _movingStartBasePannelXSpeed;
    private bool _startPanelUpdateWhenHiddenAndReapear;

    public void SelectMission(UIMapTileBFF tile)
    {
    }

    private void UnselectMission()
    {
    }

    public void onStartGame()
    {
    }

    private void OnEndlessNotYetAvailable()
    {
    }

    private void OnStartEndless()
    {
    }

    /// <summary>
    /// Static and null by default, so a selected tile reference outlives this screen instance.
    /// </summary>
    private static UIMapTileBFF _selectedLevel = null;

    /// <summary>
    /// Tile sizes per screen ratio. The _Rus variants are separate Inspector values.
    /// </summary>
    [SerializeField]
    private int SizeTilesFor4_3;
    [SerializeField]
    private int SizeTilesFor16_9;
    [SerializeField]
    private int SizeTilesFor4_3_Rus;
    [SerializeField]
    private int SizeTilesFor16_9_Rus;
}
