/*
 * Runs the campaign map screen. Awake registers the static instance, picks the Europe or Russian
 * map by whichever one holds PlayerProfile's current mission, scales the tiles for the screen
 * ratio and parks the start panel one screen width to the right. Each switch into the screen shows
 * only the chosen map, sets every tile's state from the profile, centres the view on the current
 * mission and selects it with a fake press. Update slides the start panel in while the static
 * _selectedLevel is set, and out while it is not. onSwitchFinished re-enables the tile colliders
 * and raises SceneIsReady.
 */
using System;
using System.Collections.Generic;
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
    /// This is the delegate behind SceneIsReady. It is null while no handler is attached.
    /// </summary>
    private static Action _sceneIsReady;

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
            _sceneIsReady += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            _sceneIsReady -= value;
        }
    }

    private void Awake()
    {
        // The last MapMenuScreenBFF to wake becomes Instance. UIMapTileBFF.OnClick reaches
        // SelectMission through it.
        _instance = this;
        _currentMapPanel = _europeMap;
        // The Europe map is the default. The loop does not stop early, so any Russian tile that
        // matches the current mission switches the panel.
        foreach (UIMapTileBFF tile in _russianMap.GetComponentsInChildren<UIMapTileBFF>(true))
        {
            if (tile.LevelName == PlayerProfile.Instance.CurrentMission)
            {
                _currentMapPanel = _russianMap;
            }
        }
        // The float cast avoids integer division. For example, 1920x1080 gives 1.78 and uses the
        // 16:9 sizes, 1024x768 gives 1.33 and uses the 4:3 sizes, and exactly 1.5 also uses the
        // 4:3 sizes.
        bool wide = (float)Screen.width / Screen.height > 1.5f;
        SizeTiles(_europeMap, wide ? SizeTilesFor16_9 : SizeTilesFor4_3);
        SizeTiles(_russianMap, wide ? SizeTilesFor16_9_Rus : SizeTilesFor4_3_Rus);
        // The start panel waits off screen until a mission is selected.
        _startPannelBaseXPosition = StartPanel.transform.localPosition.x;
        _startPannelHiddenXDelta = Screen.width;
        _startPannelHiddenXPosition = _startPannelBaseXPosition + _startPannelHiddenXDelta;
        // The speed covers the hidden offset in 0.3 s. For example, with a width of 1024 the speed
        // is about 3413 units per second.
        _movingStartBasePannelXSpeed = _startPannelHiddenXDelta / 0.3f;
        _movingStartPannelXSpeed = _movingStartBasePannelXSpeed;
        SetStartPanelX(_startPannelHiddenXPosition);
    }

    public static void RaiseSceneIsReadyEvent()
    {
        if (_sceneIsReady != null)
        {
            // The null check avoids a NullReferenceException when nothing has subscribed.
            _sceneIsReady();
        }
    }

    private void Update()
    {
        float x = StartPanel.transform.localPosition.x;
        float target = _selectedLevel != null ? _startPannelBaseXPosition : _startPannelHiddenXPosition;
        // MoveTowards never overshoots the target, so the panel stops exactly at its base or
        // hidden x.
        SetStartPanelX(Mathf.MoveTowards(x, target, _movingStartPannelXSpeed * Time.deltaTime));
    }

    private void UpdateRecapPanel(string levelName, UIPanel folderPanel)
    {
        // The text keys are built from the level name: for a level "L", they are "L", "L_TITLE",
        // "L_GOAL" and "L_DESC".
        BriefPanelBFF brief = folderPanel.GetComponentInChildren<BriefPanelBFF>(true);
        brief.mapTitle.text = Localization.Get(levelName);
        brief.missionTitle.text = Localization.Get(levelName + "_TITLE");
        brief.missionGoal.text = Localization.Get(levelName + "_GOAL");
        brief.missionDesc.text = Localization.Get(levelName + "_DESC");
        brief.highScoreCount.text = PlayerProfile.Instance.HighScore(levelName).ToString();
        // Each ScoreManager.EMedal value updates its already-won mark on the briefing panel.
        foreach (ScoreManager.EMedal medal in System.Enum.GetValues(typeof(ScoreManager.EMedal)))
        {
            brief.SetAlreadyWonMedal(medal, PlayerProfile.Instance.IsMedalWon(levelName, medal));
        }
    }

    private void ActivateOrNotAllMissionsByDefault()
    {
        // The debug flag is read from the MainMenuScreenBFF under MainMenuPanel, including an
        // inactive one.
        if (MainMenuPanel.GetComponentInChildren<MainMenuScreenBFF>(true).UnlockAllMissions)
        {
            EnableAllMissions(UIMapTileBFF.EMapTileState.Finished);
            return;
        }
        // Won maps are finished, the first one not won is the current one, the rest stay closed.
        bool currentFound = false;
        // Tiles are in Europe-then-Russia order. For example, if the first three tiles are won and
        // the fourth is not, the first three become Finished, the fourth Current and the rest
        // Closed. A won tile that comes after an unwon one is still Finished, because that check
        // comes first.
        foreach (UIMapTileBFF tile in Tiles)
        {
            if (PlayerProfile.Instance.IsMapFinished(tile.LevelName))
            {
                tile.CurrentState = UIMapTileBFF.EMapTileState.Finished;
            }
            else
            {
                tile.CurrentState = currentFound ? UIMapTileBFF.EMapTileState.Closed : UIMapTileBFF.EMapTileState.Current;
                currentFound = true;
            }
        }
    }

    private void EnableAllMissions(UIMapTileBFF.EMapTileState state)
    {
        foreach (UIMapTileBFF tile in Tiles)
        {
            tile.CurrentState = state;
        }
    }

    private void CenterOnCurrentMissionAndSelectIt()
    {
        foreach (UIMapTileBFF tile in _currentMapPanel.GetComponentsInChildren<UIMapTileBFF>(true))
        {
            if (tile.LevelName == PlayerProfile.Instance.CurrentMission)
            {
                Vector3 tilePosition = tile.transform.localPosition;
                // Moving the panel by the tile's negated position brings that tile to the panel's
                // origin. FakePress then reaches OnClick, which selects the tile unless it is
                // Closed.
                _currentMapPanel.transform.localPosition = new Vector3(-tilePosition.x, -tilePosition.y, 0f);
                tile.FakePress();
            }
        }
    }

    

    private void onSwitchStartExit()
    {
        UnselectMission();
        _tutoMenuManager.HideTuto(TutoMenuManagerBFF.ETuto.E_MAP);
        socialBar.gameObject.SetActive(false);
    }

    private void onSwitchMiddle()
    {
        // Only one map is active at a time: the one chosen in Awake.
        _europeMap.gameObject.SetActive(_currentMapPanel == _europeMap);
        _russianMap.gameObject.SetActive(_currentMapPanel == _russianMap);
        // Tile states must be set before the fake press. OnClick ignores Closed tiles, and
        // SelectMission reads CurrentState to choose between CurrentSelected and Selected.
        ActivateOrNotAllMissionsByDefault();
        CenterOnCurrentMissionAndSelectIt();
        Valbezo.Analytics.Instance.SendView("menu/mapMenu");
        // The daily gift closes at once when today's gift was already taken.
        NotificationsManager.AddPopup(dailyGift, null, null);
        _tutoMenuManager.DisplayTuto(TutoMenuManagerBFF.ETuto.E_MAP);
    }

    private void onSwitchFinished()
    {
        // The colliders are enabled only after the transition ends, and SceneIsReady listeners are
        // told after that.
        EnableScreen();
        RaiseSceneIsReadyEvent();
    }

    private void SetDragBounds()
    {
    }

    private void EnableScreen()
    {
        foreach (UIMapTileBFF tile in Tiles)
        {
            tile.collider.enabled = true;
        }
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
        // Unselecting first keeps at most one tile selected. A Current tile becomes
        // CurrentSelected; any other state becomes Selected.
        UnselectMission();
        _selectedLevel = tile;
        tile.CurrentState = tile.CurrentState == UIMapTileBFF.EMapTileState.Current ? UIMapTileBFF.EMapTileState.CurrentSelected : UIMapTileBFF.EMapTileState.Selected;
        MissionVariables.Instance.nextMap = tile.LevelName;
        UpdateRecapPanel(tile.LevelName, briefingScreen);
    }

    private void UnselectMission()
    {
        if (_selectedLevel != null)
        {
            // A CurrentSelected tile goes back to Current; a Selected tile goes back to Finished.
            _selectedLevel.CurrentState = _selectedLevel.CurrentState == UIMapTileBFF.EMapTileState.CurrentSelected ? UIMapTileBFF.EMapTileState.Current : UIMapTileBFF.EMapTileState.Finished;
            _selectedLevel = null;
        }
    }

    public void onStartGame()
    {
        _tutoMenuManager.HideTuto(TutoMenuManagerBFF.ETuto.E_MAP);
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, briefingScreen, ETransitionType.Movement);
    }

    private void OnEndlessNotYetAvailable()
    {
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, NotYetAvailableSurvivalPanel, ETransitionType.Fade);
    }

    private void OnStartEndless()
    {
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, SurvivalPanel, ETransitionType.Movement);
    }

    /// <summary>
    /// Static and null by default, so a selected tile reference outlives this screen instance.
    /// </summary>
    private static UIMapTileBFF _selectedLevel = null;

    public static MapMenuScreenBFF Instance
    {
        get { return _instance; }
    }

    private void SetStartPanelX(float x)
    {
        Vector3 position = StartPanel.transform.localPosition;
        StartPanel.transform.localPosition = new Vector3(x, position.y, position.z);
    }

    // The tiles of both maps, in campaign order.
    private UIMapTileBFF[] Tiles
    {
        get
        {
            // The array is rebuilt on every read and includes inactive tiles. The Europe tiles
            // come first.
            List<UIMapTileBFF> tiles = new List<UIMapTileBFF>(_europeMap.GetComponentsInChildren<UIMapTileBFF>(true));
            tiles.AddRange(_russianMap.GetComponentsInChildren<UIMapTileBFF>(true));
            return tiles.ToArray();
        }
    }

    private static void SizeTiles(UIPanel mapPanel, int size)
    {
        foreach (UIMapTileBFF tile in mapPanel.GetComponentsInChildren<UIMapTileBFF>(true))
        {
            // The x and y scale take the Inspector integer, for example 2 gives (2, 2, 1); z stays
            // at 1.
            tile.transform.localScale = new Vector3(size, size, 1f);
        }
    }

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
