/*
 * Holds the objects of the running game scene, together with the static events around it. Scenes
 * sit in a static dictionary, and Instance returns the newest one, creating a scene when there is
 * none. A scene is removed by HasExitedInGameScene, or by the last accessor dismissed after
 * WillExitInGameScene. Scene readiness is counted: destination zones and spawn points raise a
 * counter in Awake and lower it in Start, and when it reaches zero SceneIsReadyEvent is raised
 * once. The pause state and the ready flag are static and shared by every scene.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using HUD.InGame;

public class InGameScene {
	/// <summary>
	/// Accessors handed out and not yet dismissed; removal on exit waits for this count to reach
	/// zero.
	/// </summary>
	private int                                         _numberOfAccessors;
	/// <summary>
	/// Scenes are keyed 0 to Count-1. Creation uses Count as the next key and every removal takes
	/// key Count-1, so the keys stay contiguous and Instance reads the newest scene.
	/// </summary>
	private static Dictionary<int, InGameScene>         _instances;
	/// <summary>
	/// Set by WillExitInGameScene; it lets the last dismissed accessor remove the scene.
	/// </summary>
	private bool                                        _exitingInGameScene;
	/// <summary>
	/// Stops WillExitInGameScene from running again when a StartExitInGameSceneEvent handler calls
	/// it.
	/// </summary>
	private bool                                        _firingStartExitInGameSceneEvent;
	/// <summary>
	/// Static, so the pause state is shared by all scenes. Only Resume, the Paused setter and
	/// HasExitedInGameScene clear it.
	/// </summary>
	private static bool                                 _paused;
	private static int                                  _willExitInGameSceneFrame;
	private List<DetourShootZone> 						_detourShootZoneList;
	private ScoreManager                                _scoreManagerInstance;
	private AudioManager                                _audioManagerInstance;
	private TargetsHelper                               _targetsHelperInstance;
	private FXManager                                   _fxManagerInstance;
	private CrateManager                                _crateManagerInstance;
	private AirSupportManager                           _airSupportManagerInstance;
	private NoShootFeedback                             _noShootFeedbackInstance;
	public CoverFeedbackManager                         _coverFeedbackManagerInstance;
	private Bunker                                      _bunkerInstance;
	private WaveManager                                 _waveManagerInstance;
	private int                                         _nbDestinationZoneAndSpawnPointAwakenButNotStarted;
	private Dictionary<AbstractWeapon.EWeapon, AbstractWeapon>  _abstractWeaponDictionary;
	private InGameInputController                       _inGameInputControllerInstance;
	private CameraController                            _cameraControllerInstance;
	private RescueTeam                                  _rescueTeamInstance;
	private MainLight                                   _mainLightInstance;
	private Dictionary<RangeData.ERange, RangeFeedback> _ranges;
	private TutoManager                                 _tutoManagerInstance;
	private TutoInstantiator                            _tutoInstantiatorInstance;
	private HUDInGameBFFControl                         _hudInGameInstance;
	private MusicManager								_musicManagerInstance;
	
	public delegate void func();
	/// <summary>
	/// Every event starts with an empty delegate, so raising one with no subscribers does not
	/// throw.
	/// </summary>
	public static event func StartExitInGameSceneEvent = delegate {};
	public static event func PauseEvent = delegate {};
	public static event func ResumeEvent = delegate {};
	public static event func SceneIsReadyEvent = delegate {};
	public static event func OnSceneIsStarted = delegate {};
	public static event WaveManager.MissionHasFinished BunkerDied = delegate {};

	/// <summary>
	/// Scene the fade scene leads to.
	/// </summary>
	public static ESceneList nextScene;
	
	public class InGameSceneAccessor {
		
		private int _id;
		
		public InGameSceneAccessor(int id) {
			_id = id;
			// The count goes on the scene that is current at construction. DismissAccessor later
			// lowers the count of whichever scene is current at that time.
			InGameScene.Instance._numberOfAccessors++;
		}

		/// <summary>
		/// Ids run 1, 2, 3 and onward, from a static counter that no scene change resets.
		/// </summary>
		public InGameSceneAccessor() : this(++_lastAccessorId) {
		}

		/// <summary>
		/// Called by the Loader once the first game scene is active, with the scene's UI root.
		/// </summary>
		public static void Init(GameObject uiRoot) {
			// The true argument lets the HUD be found on an inactive child.
			InGameScene.Instance.HudInGameInstance = uiRoot.GetComponentInChildren<HUDInGameBFFControl>(true);
		}
		
		public void DismissAccessor() {
			AccessorIsDismissed(_id);
		}

		public WaveManager GetWaveManagerAccessor() {
			return InGameScene.Instance.WaveManagerInstance;
		}

		/// <summary>
		/// These three getters return the same WaveManager.
		/// </summary>
		public WaveManager GetMissionManagerAccessor() {
			return InGameScene.Instance.WaveManagerInstance;
		}

		public WaveManager GetBuildingsInfectionAccessor() {
			return InGameScene.Instance.WaveManagerInstance;
		}

		public Bunker GetBunkerAccessor() {
			return InGameScene.Instance.BunkerInstance;
		}

		public CrateManager GetBonusSpawnerAccessor() {
			return InGameScene.Instance.CrateManagerInstance;
		}

		public WeaponInstantiator GetFirearms() {
			return WeaponInstantiator.Instance;
		}
	};
	
	private InGameScene() {
		_detourShootZoneList = new List<DetourShootZone>();
		_abstractWeaponDictionary = new Dictionary<AbstractWeapon.EWeapon, AbstractWeapon>();
		_ranges = new Dictionary<RangeData.ERange, RangeFeedback>();
	}

	private static int _lastAccessorId = 0;
	
	public static void AccessorIsDismissed(int id) {
		InGameScene scene = Instance;
		scene._numberOfAccessors--;
		if (scene._numberOfAccessors <= 0 && scene._exitingInGameScene) {
			// Removes the newest scene. The next read of Instance returns the scene beneath it or,
			// if none is left, builds a new one.
			_instances.Remove(_instances.Count - 1);
		}
	}
	
	private static void CreateNewInGameScene() {
		if (_instances == null) {
			_instances = new Dictionary<int, InGameScene>();
		}
		_instances[_instances.Count] = new InGameScene();
	}

	/// <summary>
	/// The scene in progress.
	/// </summary>
	public static InGameScene Instance {
		get {
			// Reading Instance never returns null: an empty registry gets a fresh scene first.
			if (_instances == null || _instances.Count == 0) {
				CreateNewInGameScene();
			}
			return _instances[_instances.Count - 1];
		}
	}

	public InGameSceneAccessor accessor {
		get {
			// Every read builds a new accessor and raises the count, so each accessor must be
			// dismissed before the scene can be removed on exit.
			return new InGameSceneAccessor();
		}
	}

	public bool isPaused {
		get {
			return _paused;
		}
	}

	private static ResourceGame _resourceGameAccessor = new ResourceGame();

	public static ResourceGame ResourceGameAccessor {
		get {
			return _resourceGameAccessor;
		}
	}

	public static AssetBundleReader AssetBundleReaderScript { get; set; }

	private static bool _sceneIsReady;

	/// <summary>
	/// True once SceneIsReadyEvent has been raised for the scene in progress.
	/// </summary>
	public static bool IsSceneReady {
		get {
			return _sceneIsReady;
		}
	}

#region set Instance

	public static bool Paused {
		get {
			return _paused;
		}
		set {
			// Sets the flag without raising PauseEvent or ResumeEvent.
			_paused = value;
		}
	}
	
	public static void Pause() {
		_paused = true;
		PauseEvent();
	}
	
	public static void Resume() {
		_paused = false;
		ResumeEvent();
	}

	/// <summary>
	/// Freezes (or unfreezes) the characters of a type; UNKNOW_CHARACTER means all of them.
	/// </summary>
	public static void FreezeWithOverride(bool freeze, Character.ECharacterType eCharacterType) {
		// FindObjectsOfType returns only active objects, so inactive characters keep their frozen
		// state.
		foreach (Character character in UnityEngine.Object.FindObjectsOfType<Character>()) {
			if (eCharacterType == Character.ECharacterType.UNKNOW_CHARACTER || character.characterType == eCharacterType) {
				character.speedProperties.Frozen = freeze;
			}
		}
	}

	/// <summary>
	/// Lifts (or sets) the freeze of every character.
	/// </summary>
	public static void Unlock(bool unlock) {
		// Unlock(true) sets freeze to false on every type, and Unlock(false) freezes them all.
		FreezeWithOverride(!unlock, Character.ECharacterType.UNKNOW_CHARACTER);
	}

	/// <summary>
	/// Raises SceneIsReadyEvent, once for the scene in progress.
	/// </summary>
	public void SceneIsReady() {
		if (!_sceneIsReady) {
			// _sceneIsReady is static and only HasExitedInGameScene clears it, so the event is
			// raised again only after that call.
			_sceneIsReady = true;
			SceneIsReadyEvent();
		}
	}

	/// <summary>
	/// The scene is ready when the last destination zone or spawn point that woke up has started.
	/// </summary>
	public void DestinationZoneOrSpawnPointHasStarted() {
		_nbDestinationZoneAndSpawnPointAwakenButNotStarted--;
		// Example: three zones and spawn points awaken and give 3; each Start takes one off, and
		// the third brings the count to 0. The test is for exactly 0, so a start that takes the
		// count below zero raises nothing.
		if (_nbDestinationZoneAndSpawnPointAwakenButNotStarted == 0) {
			SceneIsReady();
		}
	}
	
	public void ActivateFade() {
		Boot.GetInstance().ActivateScene(ESceneList.SCENE_FADE);
	}
	
	public static void HasExitedInGameScene() {
		if (_instances != null && _instances.Count > 0) {
			// Removes the newest scene whatever its accessor count, then resets the static pause
			// and ready flags.
			_instances.Remove(_instances.Count - 1);
		}
		_paused = false;
		_sceneIsReady = false;
	}
	
	public static void WillExitInGameScene() {
		InGameScene scene = Instance;
		if (scene._firingStartExitInGameSceneEvent) {
			return;
		}
		scene._exitingInGameScene = true;
		_willExitInGameSceneFrame = Time.frameCount;
		// The flag is held while the event is raised, so a handler that calls back in returns at
		// once. By then the scene is already marked as exiting.
		scene._firingStartExitInGameSceneEvent = true;
		StartExitInGameSceneEvent();
		scene._firingStartExitInGameSceneEvent = false;
	}
	
	public List<DetourShootZone> DetourShootZoneList {
		get {
			return _detourShootZoneList;
		}
		set {
			_detourShootZoneList = value;
		}
	}
	
	public ScoreManager ScoreManagerInstance {
		get {
			return _scoreManagerInstance;
		}
		set {
			_scoreManagerInstance = value;
		}
	}
	
	public AudioManager AudioManagerInstance {
		get {
			return _audioManagerInstance;
		}
		set {
			_audioManagerInstance = value;
		}
	}
	
	public TargetsHelper TargetsHelperInstance {
		get {
			return _targetsHelperInstance;
		}
		set {
			_targetsHelperInstance = value;
		}
	}

	public FXManager FXManagerInstance {
		get {
			return _fxManagerInstance;
		}
		set {
			_fxManagerInstance = value;
		}
	}

	public CrateManager CrateManagerInstance {
		get {
			return _crateManagerInstance;
		}
		set {
			_crateManagerInstance = value;
		}
	}

	public AirSupportManager AirSupportManagerInstance {
		get {
			return _airSupportManagerInstance;
		}
		set {
			_airSupportManagerInstance = value;
		}
	}

	public NoShootFeedback NoShootFeedbackInstance {
		get {
			return _noShootFeedbackInstance;
		}
		set {
			_noShootFeedbackInstance = value;
		}
	}

	public CoverFeedbackManager CoverFeedbackManagerInstance {
		get {
			return _coverFeedbackManagerInstance;
		}
		set {
			_coverFeedbackManagerInstance = value;
		}
	}
	
	public Bunker BunkerInstance {
		get {
			return _bunkerInstance;
		}
		set {
			_bunkerInstance = value;
		}
	}
	
	public WaveManager WaveManagerInstance {
		get {
			return _waveManagerInstance;
		}
		set {
			_waveManagerInstance = value;
		}
	}
	
	public int NbDestinationZoneAndSpawnPointAwakenButNotStarted {
		get {
			return _nbDestinationZoneAndSpawnPointAwakenButNotStarted;
		}
		set {
			_nbDestinationZoneAndSpawnPointAwakenButNotStarted = value;
		}
	}
	
	public Dictionary<AbstractWeapon.EWeapon, AbstractWeapon> AbstractWeaponDictionary {
		get {
			// There is no setter: callers fill the dictionary made in the constructor.
			return _abstractWeaponDictionary;
		}
	}
	
	public InGameInputController InGameInputControllerInstance {
		get {
			return _inGameInputControllerInstance;
		}
		set {
			_inGameInputControllerInstance = value;
		}
	}
	
	public CameraController CameraControllerInstance {
		get {
			return _cameraControllerInstance;
		}
		set {
			_cameraControllerInstance = value;
		}
	}

	public RescueTeam RescueTeamInstance {
		get {
			return _rescueTeamInstance;
		}
		set {
			_rescueTeamInstance = value;
		}
	}
	
	public MainLight MainLightInstance {
		get {
			return _mainLightInstance;
		}
		set {
			_mainLightInstance = value;
		}
	}

	public void RegisterRange(RangeData.ERange eRange, RangeFeedback rangefeedback) {
		// A second registration for the same range replaces the first.
		_ranges[eRange] = rangefeedback;
	}

	public TutoManager TutoManagerInstance {
		get {
			return _tutoManagerInstance;
		}
		set {
			_tutoManagerInstance = value;
		}
	}
	
	public TutoInstantiator TutoInstantiatorInstance {
		get {
			return _tutoInstantiatorInstance;
		}
		set {
			_tutoInstantiatorInstance = value;
		}
	}
	
	public HUDInGameBFFControl HudInGameInstance {
		get {
			return _hudInGameInstance;
		}
		set {
			_hudInGameInstance = value;
		}
	}
	
	public MusicManager MusicManagerInstance {
		get {
			return _musicManagerInstance;
		}
		set {
			_musicManagerInstance = value;
		}
	}
}
#endregion
