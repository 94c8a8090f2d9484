using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public class InGameScene {
	private int                                         _numberOfAccessors;
	/// <summary>
	/// Static and keyed by int, so scene data is held outside any one component.
	/// </summary>
	private static Dictionary<int, InGameScene>         _instances;
	private bool                                        _exitingInGameScene;
	private bool                                        _firingStartExitInGameSceneEvent;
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
	private int                                         _nbShootZoneAndSpawnPointAwakenButNotStarted;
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
	
	/// <summary>
	/// Handler with no arguments and no return value, shared by the scene events below.
	/// </summary>
	public delegate void func();
	/// <summary>
	/// Each event starts with an empty handler, so raising it never meets a null delegate, even
	/// with no subscribers.
	/// </summary>
	public static event func StartExitInGameSceneEvent = delegate {};
	public static event func PauseEvent = delegate {};
	public static event func ResumeEvent = delegate {};
	
	/// <summary>
	/// Handle that holds an id. Components keep one to reach scene data, and dismissing it pairs
	/// with AccessorIsDismissed.
	/// </summary>
	public class InGameSceneAccessor {
		
		private int _id;
		
		public InGameSceneAccessor(int id) {
		}
		
		public void DismissAccessor() {
		}
	};
	
	/// <summary>
	/// The constructor is private, so instances are created only inside this class.
	/// </summary>
	private InGameScene() {
	}

	/// <summary>
	/// Source of accessor ids. It starts at 0 and is shared by all scenes.
	/// </summary>
	private static int _lastAccessorId = 0;
	
	public static void AccessorIsDismissed(int id) {
	}
	
	private static void CreateNewInGameScene() {
	}

#region set Instance

	/// <summary>
	/// The setter only writes the flag. It raises neither PauseEvent nor ResumeEvent.
	/// </summary>
	public static bool Paused {
		set {
			_paused = value;
		}
	}
	
	public static void Pause() {
	}
	
	public static void Resume() {
	}
	
	public static void HasExitedInGameScene() {
	}
	
	public static void WillExitInGameScene() {
	}
	
	public List<DetourShootZone> DetourShootZoneList {
		set {
		}
	}
	
	public ScoreManager ScoreManagerInstance {
		set {
		}
	}
	
	public AudioManager AudioManagerInstance {
		set {
		}
	}
	
	public TargetsHelper TargetsHelperInstance {
		set {
		}
	}

	public FXManager FXManagerInstance {
		set {
		}
	}

	public CrateManager CrateManagerInstance {
		set {
		}
	}

	public AirSupportManager AirSupportManagerInstance {
		set {
		}
	}

	public NoShootFeedback NoShootFeedbackInstance {
		set {
		}
	}

	public CoverFeedbackManager CoverFeedbackManagerInstance {
		set {
		}
	}
	
	public Bunker BunkerInstance {
		set {
		}
	}
	
	public WaveManager WaveManagerInstance {
		set {
		}
	}
	
	public int NbDestinationZoneAndSpawnPointAwakenButNotStarted {
		set {
		}
	}
	
	public InGameInputController InGameInputControllerInstance {
		set {
		}
	}
	
	public CameraController CameraControllerInstance {
		set {
		}
	}

	public RescueTeam RescueTeamInstance {
		set {
		}
	}
	
	public MainLight MainLightInstance {
		set {
		}
	}

	public void RegisterRange(RangeData.ERange eRange, RangeFeedback rangefeedback) {
	}

	public TutoManager TutoManagerInstance {
		set {
		}
	}
	
	public TutoInstantiator TutoInstantiatorInstance {
		set {
		}
	}
	
	public HUDInGameBFFControl HudInGameInstance {
		set {
		}
	}
	
	public MusicManager MusicManagerInstance {
		set {
		}
	}
}
#endregion
