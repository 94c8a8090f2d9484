using UnityEngine;
using System.Collections.Generic;
using System;
using HUD.InGame;

[RequireComponent(typeof(CharacterPoolManager))]
public partial class WaveManager : MonoBehaviour
{
    public static event System.Action SceneIsReadyEvent;
    public static event System.Action LateSceneIsReadyEvent;

    [System.Serializable]
    public enum EMission
    {
        E_MISSION_EASY,
        E_MISSION_HARD,
        E_MISSION_TUTO
    }

    [System.Serializable]
    public enum EVictoryCondition
    {
        E_VICTORY_CONDITION_TIME,
        E_VICTORY_CONDITION_END_START_WAVE,
        E_VICTORY_CONDITION_COLLECTED_MONEY,
        E_VICTORY_CONDITION_ENDLESS
    }

    [System.Serializable]
    public class OverridableCharacterAttributes
    {
        public EMission overrideForMission;
        public Character.ECharacterType eCharacterType;

        public bool useLootOverride = false;
        public LootProperties lootPropertiesOverride;

        public bool useSpeedOverride = false;
        public SpeedProperties speedPropertiesOverride;

        public bool useStartHpOverride = false;
        public int startHpOverride;

        public bool useShootCooldownOverride = false;
        public float shootCooldownOverride;

        public void PoolInitializerFunction(GameObject go)
        {
            if (go != null)
            {
                Character character = go.GetComponent<Character>();
                if (character != null)
                {
                    if (character.HP == null)
                        character.HP = go.GetComponent<HittableProperties>();
                }

                Character.CharacterOverridedAttributes overriddenAttributes = go.GetComponent<Character.CharacterOverridedAttributes>();
                if (overriddenAttributes != null)
                {
                    overriddenAttributes.useLootOverride = useLootOverride;
                    overriddenAttributes.lootPropertiesOverride = lootPropertiesOverride;
                    overriddenAttributes.useSpeedOverride = useSpeedOverride;
                    overriddenAttributes.speedPropertiesOverride = speedPropertiesOverride;
                    overriddenAttributes.useStartHpOverride = useStartHpOverride;
                    overriddenAttributes.startHpOverride = startHpOverride;
                    overriddenAttributes.useShootCooldownOverride = useShootCooldownOverride;
                    overriddenAttributes.shootCooldownOverride = shootCooldownOverride;
                }
            }
        }

        /// <summary>
        /// Each time an instance is taken from the pool it gets the mission's overrides again.
        /// </summary>
        public void PoolGetterFunction(GameObject go)
        {
            Character character = go.GetComponent<Character>();
            if (useStartHpOverride)
            {
                character.HP.MaxHitPoints = startHpOverride;
                character.HP.SetHitPoints(startHpOverride);
            }
            if (useLootOverride)
            {
                character.LootProperties = lootPropertiesOverride;
            }
            if (useSpeedOverride)
            {
                character.speedProperties = speedPropertiesOverride;
            }
            if (useShootCooldownOverride)
            {
                character.shootProperties.ShootCooldown = shootCooldownOverride;
            }
        }
    }
    [SerializeField]
    private List<OverridableCharacterAttributes> CharacterOverridedAttributes;
    private CharacterPoolManager _poolManager;

    [SerializeField]
    private bool showDebugLogForNoSpawnReason = false;

    [System.Serializable]
    public class WavePatternCategory
    {
        public string category;
        public bool bonusPattern;
        public Character.ECharacterType characterType;
        public SpawnAndDestinationTemplate spawnAndDestinationTemplate;

        public WavePatternCategory(string category, bool bonusPattern)
        {
            this.category = category;
            this.bonusPattern = bonusPattern;
        }
    }

    [System.Serializable]
    public class MissionDescription
    {
        [HideInInspector]
        public EMission missionType;

        [HideInInspector]
        public List<WavePatternCategory> startWavePatternCategories;

        [HideInInspector]
        public List<WavePatternCategory> loopWavePatternCategories;

        [HideInInspector]
        public EVictoryCondition victoryCondition;

        [HideInInspector]
        public int victoryConditionAmount;

        /// <summary>
        /// Null when the mission has no air support.
        /// </summary>
        [HideInInspector]
        public AirSupport airSupport;

        /// <summary>
        /// Seconds before the final wave.
        /// </summary>
        [HideInInspector]
        public float durationBeforeFinalWave;
    }
    public delegate void MissionHasFinished(bool bVictory, MissionDescription missionDescription);
    public static event MissionHasFinished MissionHasFinishedEvent;
    public static event MissionHasFinished RescueTeamHasStartedEvent;
    public static event MissionHasFinished RescueTeamHasFinishedEvent;
    public static event MissionHasFinished MissionHasReallyFinishedEarlyEvent;
    public static event MissionHasFinished MissionHasReallyFinishedEvent;
    public static event ContinueHasBeenUsed MissionHasBeenSurrendered;

    public delegate void ContinueHasBeenUsed();
    public static event ContinueHasBeenUsed ContinueHasBeenUsedEvent;

    public static event ContinueHasBeenUsed ContinueHasBeenUsedAndFreezeDelayHavePassedEvent;

    public event Wave.TriggerNextWaveCallback notAnyoneLeft;

    /// <summary>
    /// Relays the end of each wave (Wave.WaveEndEvent).
    /// </summary>
    public event Wave.WaveEndCallback OnWaveEndEvent;

    /// <summary>
    /// MissionHasFinishedEvent, reached through the manager.
    /// </summary>
    public event MissionHasFinished OnMissionHasFinishedDelegate
    {
        add
        {
            MissionHasFinishedEvent += value;
        }
        remove
        {
            MissionHasFinishedEvent -= value;
        }
    }

    /// <summary>
    /// SpawnPoint.characterIsSpawned, reached through the manager.
    /// </summary>
    public event System.Action<SpawnPoint, Character> OnSpawnCharacterEvent
    {
        add
        {
            SpawnPoint.characterIsSpawned += value;
        }
        remove
        {
            SpawnPoint.characterIsSpawned -= value;
        }
    }

    private Dictionary<GameObject, Pool> activeEnemies; // save enabled character and associated pool, for return to pool process
    private Dictionary<SpawnPoint.ESpawnPointType, HashSet<SpawnPoint>> spawnPoints = new Dictionary<SpawnPoint.ESpawnPointType, HashSet<SpawnPoint>>();
    private List<DestinationZone> _destinationZones = new List<DestinationZone>();

    private int _totalNumberOfShootSpots = 0;
    public static int NbDestinationZoneAndSpawnPointAwakenButNotStarted { set; private get; }

    [SerializeField]
    private GameplayTimer _freezeAfterContinue;

    [SerializeField]
    private GameplayTimer _rescueTeamTimer;

    private float _timeAccuBeforeSceneIsReady = 0.0f;
    private bool _sceneIsReady = false;

    [HideInInspector]
    public List<MissionDescription> missions;
    private MissionDescription _currentMission;
    private bool _useSponsoredWaves = false;

    private bool _bunkerIsAlive = true;
    private bool _firstWaveHasBeenLaunched = false;
    private bool _lastWaveHasBeenLaunched = false;
    private int _countedStartWaves = 0;
    private bool _hasAlreadyHandleVictoryOrGameOver = false;
    private bool _victory = false;
    private bool _frozenAfterContinue = false;
    private bool _aWarGoodyHasAlreadyBeenEarnedThisMission = false;
    private bool _maxNumberOfWarGoodyHasAlreadyBeenEarnedThisLevel = false;
    private bool _isWaitingForManualNexWave = false;
    private bool _continueHasBeenUsedDuringThisMission = false;

    private Dictionary<string, List<List<Wave>>> _patterns = new Dictionary<string, List<List<Wave>>>();
    private LinkedList<Wave> _waveList;
    private LinkedList<Wave> _waitingWaveList;
    private HashSet<Wave> _activeWaves;
    private List<Wave> _toBeRemovedWaves;
    private List<Wave> _toBeAddedWaves;
    private Wave currentWave;

    private bool _registeredOnExitScene;
    private InGameScene.func _sceneIsReadyHandler;

    private static InGameScene.InGameSceneAccessor _accessor;

    private static WaveManager _instance = null;

    public static WaveManager Instance
    {
        get
        {
            return _instance;
        }
    }

    [HideInInspector]
    public TutoInstantiator tutoInstantiator;

    private float _previousFrameTime;
    private bool _rescueTeamTimerEnd;
    private bool _cameraAnimationEnd;

    void OnDestroy()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        Bunker.OnBunkerHitPointsChange -= BunkerHitPointsChanged;
        SpawnPoint.spawnPointIsAvailableEvent -= SpawnPointIsAvailable;
        Character.SomethingHappenToAnyCharacter -= ACharacterHasDied;
        Crate.RewardEvent -= ACrateRewardHasBeenEarned;
        InGameScene.SceneIsReadyEvent -= _sceneIsReadyHandler;
    }

    void Awake()
    {
        _instance = this;
        InGameScene.Instance.WaveManagerInstance = this;
        _poolManager = GetComponent<CharacterPoolManager>();

        // notify destinationZone and spawnPoint for shootZone recreation
        Bunker.BunkerInitiatedEvent();
        Bunker.OnBunkerHitPointsChange += BunkerHitPointsChanged;

        _accessor = new InGameScene.InGameSceneAccessor();
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }

    void OnStartExitScene()
    {
        _poolManager.CreatePoolFor(EnumReferencer.Instance.EnumOf(Character.ECharacterType.UNKNOW_CHARACTER), 0); // cause everyone to come back home

        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        Bunker.OnBunkerHitPointsChange -= BunkerHitPointsChanged;
        SpawnPoint.spawnPointIsAvailableEvent -= SpawnPointIsAvailable;
        Character.SomethingHappenToAnyCharacter -= ACharacterHasDied;
        Crate.RewardEvent -= ACrateRewardHasBeenEarned;
        _registeredOnExitScene = false;
    }

    // Use this for initialization
    void Start()
    {
		_previousFrameTime = Time.realtimeSinceStartup;
		_rescueTeamTimerEnd = false;
        _cameraAnimationEnd = false;

        if (_totalNumberOfShootSpots == 0)
        {
            _totalNumberOfShootSpots = 1;
        }

        //watch for the event that indicates to the destination zones and spawn points they should start working
        CharacterPoolManager pm = GetComponent<CharacterPoolManager>();
        if (pm != null)
        {
            pm.SpawnPointAndDestinationZoneIsStarted();
        }

        //load all missions
        _currentMission = LoadCurrentMission();
        _poolManager.AddOverridableCharacterAttributes(CharacterOverridedAttributes, _currentMission.missionType);
        _useSponsoredWaves = _currentMission.victoryCondition == EVictoryCondition.E_VICTORY_CONDITION_TIME;
        _isWaitingForManualNexWave = _currentMission.victoryCondition != EVictoryCondition.E_VICTORY_CONDITION_TIME;

		//case of the rescue team end timer
		if (_currentMission.victoryCondition == EVictoryCondition.E_VICTORY_CONDITION_TIME)
		{
            _rescueTeamTimer.TimerDuration = _currentMission.victoryConditionAmount;
            _rescueTeamTimer.ResetTimer();
			RescueTeam.Hide(true);
			InGameScene.Instance.HudInGameInstance.RescueFrameTimer.InitTimer(_currentMission.victoryConditionAmount);
		}
		else
		{
			InGameScene.Instance.HudInGameInstance.RescueFrameTimer.Hide();
		}

        //build the pattern of waves for this game !
        LoadAllPatternsNeededForTheCurrentMission();

        _sceneIsReadyHandler = () => {
            _sceneIsReady = true;

            GameStateManager.GameState gameState = GetComponent<GameStateManager>().GetCurrentGameState();

            if (gameState.HasGoneBefore(GameStateManager.GetStateFromEnum(GameStateManager.EGameStates.EGS_INGAME_PREPARATION), true))
            {
                InGameScene.Instance.HudInGameInstance.DisablePowerCircleAndRewardAreaTimer();

                //hide everything that pertains to the Rescue team timer
                InGameScene.Instance.HudInGameInstance.RescueFrameTimer.Hide();
                RescueTeam.Hide(false, true);
            }
        };
        InGameScene.SceneIsReadyEvent += _sceneIsReadyHandler;

        _freezeAfterContinue.timerEndedEvent += ContinueFreezeHasEnded;
        _rescueTeamTimer.timerEndedEvent += HandleRescueTeamEndTimer;
    }

    void Update()
    {
        if (!_registeredOnExitScene)
        {
            return;
        }

        if (_timeAccuBeforeSceneIsReady < 5.0f)
        {
            _timeAccuBeforeSceneIsReady += Time.deltaTime;
            if (_timeAccuBeforeSceneIsReady >= 5.0f)
            {
                if (_sceneIsReady || InGameScene.IsSceneReady)
                {
                    if (SceneIsReadyEvent != null)
                    {
                        SceneIsReadyEvent();
                        SceneIsReadyEvent = null;
                    }

                    if (LateSceneIsReadyEvent != null)
                    {
                        LateSceneIsReadyEvent();
                        LateSceneIsReadyEvent = null;
                    }
                }
                else
                {
                    Debug.LogError("SCENE IS NOT READY : Did you remember to use : InGameScene.Instance.SceneIsReady() ??");
					enabled = false;
                }
            }
        }
        else
        {
            if (_registeredOnExitScene)
            {
	            _frozenAfterContinue = _freezeAfterContinue.inTimer;

	            if (!_hasAlreadyHandleVictoryOrGameOver)
	            {
					if (InGameScene.Paused || CardsManager.instance.IsCardSelectionActivated())
						_previousFrameTime = Time.realtimeSinceStartup;
					else
					{
						if (_useSponsoredWaves)
						{
							_rescueTeamTimer.Update();
						}
	               
						_freezeAfterContinue.Update();

						if (!_frozenAfterContinue)
						{
							//when the bunker has been destroyed, we don't launch new wave
							if (_bunkerIsAlive)
							{
								if (_lastWaveHasBeenLaunched)
								{
									if (_activeWaves.Count == 0 && spawnPoints.ContainsKey(SpawnPoint.ESpawnPointType.E_SPAWN_POINT_TYPE_NONE))
									{
										foreach (SpawnPoint elem in spawnPoints[SpawnPoint.ESpawnPointType.E_SPAWN_POINT_TYPE_NONE])
										{
											//all the spawn points are idle
											if (elem.HasEnemyAndIsNotInWait1() || elem.HasEnemyAndIsNotInWait2())
											{
												return;
											}
										}

                                        HandleVictoryOrGameOver(true);
                                        return;
									}
								}
								// the waves go on while the last one runs
								if (!_isWaitingForManualNexWave)
								{
									float currentTime = Time.realtimeSinceStartup;
									float deltaTime = currentTime - _previousFrameTime;
									_previousFrameTime = currentTime;

									LinkedListNode<Wave> currentWaveNode = _waveList.First;
									while (currentWaveNode != null)
									{
										currentWaveNode.Value.Update();
										currentWaveNode = currentWaveNode.Next;
									}

									foreach (Wave wave in _toBeRemovedWaves)
									{
										_activeWaves.Remove(wave); // for our exception waves
										_waveList.Remove(wave);

										if (wave._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE)
										{
											_waitingWaveList.AddLast(wave); // to be updated in the goto wave list
										}
                                        else if (wave._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_MANUAL)
                                        {
                                            _waitingWaveList.AddLast(wave);
                                        }
									}

									foreach (Wave wave in _toBeAddedWaves)
									{
										_activeWaves.Add(wave); // for our exception waves
									}

									_toBeRemovedWaves.Clear();
									_toBeAddedWaves.Clear();
				                
									if (_victory)
									{
										while (_waveList.Count > 0)
										{
											Wave wave = _waveList.First.Value;
											_activeWaves.Remove(wave); // for our exception waves
											_waveList.Remove(wave);
										}
				                    
										_victory = false;
                                        HandleVictoryOrGameOver(_bunkerIsAlive);
										return;
									}
								}
							}
						}
					}
				}
            }
        }
    }

    private void BunkerHitPointsChanged(Bunker bunker)
    {
        if (!_bunkerIsAlive || _hasAlreadyHandleVictoryOrGameOver)
        {
            return;
        }

        if (!bunker.IsAlive)
        {
            _bunkerIsAlive = false;
            HandleVictoryOrGameOver(false);
        }
    }

    public void SurrenderMission()
    {
        if (MissionHasBeenSurrendered != null)
        {
            MissionHasBeenSurrendered();
        }

        ObserverHandler observerHandler = new ObserverHandler(); // reload if recreate the map
        observerHandler.RecreateMap();

        //for the case of signal at start : one need to remove the waiting signal
        SignalBunkerManagement.Instance.RemoveWaitingSignalBunker();

        HandleVictoryOrGameOverDebug(false);
    }

    public void HandleVictoryOrGameOverDebug(bool victory)
    {
        _bunkerIsAlive = victory;
        HandleVictoryOrGameOver(victory);
    }

    void HandleVictoryOrGameOver(bool victory)
    {
        _hasAlreadyHandleVictoryOrGameOver = true;
        _victory = victory;

        if (_victory)
        {
            Valbezo.UserGameCenterBFF.Instance.SetMissionVictory(_currentMission);
        }

        if (_useSponsoredWaves)
        {
            _rescueTeamTimer.Stop();
            _rescueTeamTimerEnd = true;
            _cameraAnimationEnd = !victory; // only a victory plays the rescue camera

            if (RescueTeamHasStartedEvent != null)
            {
                RescueTeamHasStartedEvent(_victory, _currentMission); // always a pertinent victory like this
            }

            // if victory only, activate rescue team and move camera
            if (victory)
            {
				RescueTeam.Hide(false);
                CameraController.Instance.RescueCameraAnimationEnd += HandleCameraAnimationEnd;
                CameraController.Instance.AnimationRescueCamera();
            }

			InGameScene.Instance.HudInGameInstance.RescueFrameTimer.Hide();

            if (RescueTeamHasFinishedEvent != null)
            {
                RescueTeamHasFinishedEvent(_victory, _currentMission); // always a pertinent victory like this
            }

            HandleRescueTeamEndTimerOrCameraAnimationEnd();
        }
        else
        {
            HandleReallyVictoryOrGameOver();
        }
    }

    /// <summary>
    /// The rescue countdown of a TIME mission is over: the rescue team comes, the mission is won.
    /// </summary>
    void HandleRescueTeamEndTimer()
    {
        if (!_useSponsoredWaves)
        {
            return;
        }
        _rescueTeamTimerEnd = true;
        if (!_hasAlreadyHandleVictoryOrGameOver)
        {
            HandleVictoryOrGameOver(true);
        }
        else
        {
            HandleRescueTeamEndTimerOrCameraAnimationEnd();
        }
    }

    /// <summary>
    /// A rescue team called in the mission comes now: the mission is won as at the end of a rescue countdown.
    /// </summary>
    public void StartRescueTeam()
    {
        if (!_hasAlreadyHandleVictoryOrGameOver)
        {
            _useSponsoredWaves = true;
            HandleVictoryOrGameOver(true);
        }
    }

    void HandleCameraAnimationEnd()
    {
        CameraController.Instance.RescueCameraAnimationEnd -= HandleCameraAnimationEnd;
        _cameraAnimationEnd = true;
        HandleRescueTeamEndTimerOrCameraAnimationEnd();
    }

    void HandleRescueTeamEndTimerOrCameraAnimationEnd()
    {
        if (_rescueTeamTimerEnd && _cameraAnimationEnd)
        {
            InGameScene.FreezeWithOverride(true, EnumReferencer.Instance.EnumOf(Character.ECharacterType.UNKNOW_CHARACTER)); // stop character movement (prevent the intro popup to be doing dumb things)
            HandleReallyVictoryOrGameOver();
        }
    }

    void HandleReallyVictoryOrGameOver()
    {
        InGameScene.Instance.HudInGameInstance.RescueFrameTimer.Hide();

        if (MissionHasReallyFinishedEarlyEvent != null)
        {
            MissionHasReallyFinishedEarlyEvent(_victory, _currentMission); // always a pertinent victory like this
        }

        InGameScene.Unlock(true);

        if (MissionHasFinishedEvent != null) // whether we are in victory or gameover cases
            MissionHasFinishedEvent(_victory, _currentMission); 

        if (MissionHasReallyFinishedEvent != null)
        {
            MissionHasReallyFinishedEvent(_victory, _currentMission); // always a pertinent victory like this
        }
    }

    public void SkipCutscene()
    {
        Continue();
		GameStateManager.Instance.SkipCutscene();

        if (_useSponsoredWaves)
        {
            HandleVictoryOrGameOver(true); // always a pertinent victory like this
        }
        else
        {
            GameStateManager.Instance.ActivateState(GameStateManager.EGameStates.EGS_BONUS);
            HandleVictoryOrGameOver(true); // switch to the bonus phase
        }
    }

    /// <summary>
    /// The mission goes on after a defeat: the waves stay frozen for a while, then the enemies
    /// take up what they were doing.
    /// </summary>
    public void Continue()
    {
        _freezeAfterContinue.ResetTimer();
        _continueHasBeenUsedDuringThisMission = true;
        _isWaitingForManualNexWave = false;
        _hasAlreadyHandleVictoryOrGameOver = false;
        _bunkerIsAlive = true;

        if (ContinueHasBeenUsedEvent != null)
        {
            ContinueHasBeenUsedEvent();
        }
    }

    private void ContinueFreezeHasEnded()
    {
        if (ContinueHasBeenUsedAndFreezeDelayHavePassedEvent != null)
        {
            ContinueHasBeenUsedAndFreezeDelayHavePassedEvent();
        }
    }

    public void LaunchWave()
    {
        if (!_firstWaveHasBeenLaunched)
        {
            _previousFrameTime = Time.realtimeSinceStartup;
            _firstWaveHasBeenLaunched = true;
            _isWaitingForManualNexWave = false;

            int count = _waveList.Count;
            LinkedListNode<Wave> node = _waveList.First;
            for (int i = 0; i < count; i++)
            {
                Wave w = node.Value;
                node = node.Next;
                w.Start();
                DispatchWave(w);
                w.TriggerEvent += LaunchNextWave;

                if (w._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT)
                {
                    w.NotAnyoneLeft += WaitForNoOneLeft;
                }

                if (w._nextWaveCondition != Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE)
                {
                    _waveList.Remove(w);
                    _waveList.AddLast(w);
                }
            }
        }
    }

    private void LaunchNextWave(Wave sender)
    {
        Debug.Log("LaunchNextWave");

        sender.TriggerEvent -= LaunchNextWave; // initiator knows subsequent wave

        // we get here if there are some waves to return to the waveList; only non terminal waves get here so far; ACTUALLY new waves can be Infinite, for fun
        if (sender._gotoWaveIndex != Wave.TERMINAL_WAVE)
        {
            Wave newWave = _patterns["start"][_currentMission.startWavePatternCategories.Count][sender._gotoWaveIndex];
            NewWaveBehavior(newWave);

            InGameScene.FreezeWithOverride(true, EnumReferencer.Instance.EnumOf(Character.ECharacterType.UNKNOW_CHARACTER)); // stop character movement (prevent the intro popup to be doing dumb things)
            CameraController.Instance.CameraMovedEvent += UnfreezeWhenTheCameraHasMoved;
            InGameScene.Instance.HudInGameInstance.EnableIntroPopup(newWave);

            CameraController.Instance.MoveTopViewToward(newWave.zone);
        }

        _toBeRemovedWaves.Add(sender); // no need to make operations on active waves YET
    }

    // the camera has reached the new wave: the characters move again, once
    private void UnfreezeWhenTheCameraHasMoved()
    {
        CameraController.Instance.CameraMovedEvent -= UnfreezeWhenTheCameraHasMoved;
        InGameScene.FreezeWithOverride(false, EnumReferencer.Instance.EnumOf(Character.ECharacterType.UNKNOW_CHARACTER));
    }

    private void NewWaveBehavior(Wave newWave)
    {
        _waveList.AddLast(newWave);
        _toBeAddedWaves.Add(newWave);
        newWave._timeBetweenWaves = 0.0f;
        newWave.Start();
        DispatchWave(newWave);
        newWave.TriggerEvent += LaunchNextWave;

        if (newWave._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_NOT_ANYONE_LEFT)
        {
            newWave.NotAnyoneLeft += WaitForNoOneLeft;
        }
    }

    //manage the end of the wave when the player has to trigger the next one and the wave has been terminated
    private void WaitForNoOneLeft(Wave sender)
    {
        _isWaitingForManualNexWave = true;
    }

    // the last enemy of a wave is dead: when no wave has one left, nobody is left in the mission
    private void NoEnemyLeftInAWave(Wave sender)
    {
        if (notAnyoneLeft != null && GetCurrentNumberOfEnemies(false) == 0)
        {
            notAnyoneLeft(sender);
        }
    }

    private void WaveIsFinished(Wave sender)
    {
        if (_toBeRemovedWaves.Contains(sender))
        {
            _toBeRemovedWaves.Remove(sender);
        }
        Debug.Log("WaveIsRemoved : " + sender.GetName());
        if (OnWaveEndEvent != null)
        {
            OnWaveEndEvent(sender);
        }

        if (sender.testSortie == null)
            Debug.LogError("pute");
        _activeWaves.Remove(sender); // for our exception waves
        _waveList.Remove(sender);

        // depending on the mission terminated victoryCondition, change the next waves treatment behavior
        switch (_currentMission.victoryCondition)
        {
            case EVictoryCondition.E_VICTORY_CONDITION_TIME:
                {
                    if (sender._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE)
                    {
                        Wave newWave = _patterns["loop"][_currentMission.loopWavePatternCategories.Count][sender._posInPattern]; // restart a similar wave, at infinity or gotoWave dest
                        NewWaveBehavior(newWave);
                    }

                    _waitingWaveList.AddLast(sender); // to be updated in the goto wave list
                }
                break;
            case EVictoryCondition.E_VICTORY_CONDITION_END_START_WAVE:
                {
                    foreach (Wave wave in _waitingWaveList)
                    {
                        if (wave._difficulty && sender._difficulty)
                        {
                            wave._curTriggerByWaveCount++;
                        }
                    }

                    Debug.Log("EVictoryCondition._victoryConditionAmount : " + _currentMission.victoryConditionAmount);
                    Debug.Log("_currentMission.startWavePatternCategories.Count" + _currentMission.startWavePatternCategories.Count);
                    if (sender._posInPattern < _currentMission.startWavePatternCategories.Count && _currentMission.startWavePatternCategories[sender._posInPattern].bonusPattern)
                    {
                        // bonus, don't consider it
                        Debug.Log("bonus, don't consider it");
                        break;
                    }
                    else if (_lastWaveHasBeenLaunched || sender._posInPattern >= _currentMission.victoryConditionAmount)
                    {
                        // malus, or a wave after the last one, don't consider it
                        Debug.Log("malus, don't consider it");
                        break;
                    }
                    else
                    {
                        // count it this wave for the final count
                        _countedStartWaves++;
                    }
                    
                    if(_countedStartWaves >= _currentMission.victoryConditionAmount)
                    {
                        // end last wave and launch last surprise wave
                        LinkedListNode<Wave> currentWaveNode = _waveList.First;
                        while (currentWaveNode != null)
                        {
                            currentWaveNode.Value.CrateSpawnDelayIsReached("");
                            currentWaveNode = currentWaveNode.Next;
                        }
                        
                        Wave newWave = _patterns["loop"][_currentMission.loopWavePatternCategories.Count][0]; // restart a similar wave, at infinity or gotoWave dest
                        NewWaveBehavior(newWave);

                        _lastWaveHasBeenLaunched = true;
                    }
                    else
                    {
                        Wave newWave = _patterns["loop"][_currentMission.loopWavePatternCategories.Count][sender._posInPattern];
                        NewWaveBehavior(newWave);
                    }
                }
                break;
            case EVictoryCondition.E_VICTORY_CONDITION_COLLECTED_MONEY:
                {
                    if (sender._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE)
                    {
                        Wave newWave = _patterns["loop"][_currentMission.loopWavePatternCategories.Count][sender._posInPattern]; // restart a similar wave, at infinity or gotoWave dest
                        NewWaveBehavior(newWave);
                    }
                }
                break;
            case EVictoryCondition.E_VICTORY_CONDITION_ENDLESS:
                {
                    if (sender._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_INFINITE)
                    {
                        Wave newWave = _patterns["loop"][_currentMission.loopWavePatternCategories.Count][sender._posInPattern]; // restart a similar wave, at infinity or gotoWave dest
                        NewWaveBehavior(newWave);
                    }
                }
                break;
            default:
                Debug.LogError("UnknowVictoryCondition");
                break;
        }
    }
    
    /// <summary>
    /// A launched wave takes an idle spawn point of the first type it prefers that has one;
    /// without one it waits until a spawn point becomes available.
    /// </summary>
    private void DispatchWave(Wave wave)
    {
        foreach (SpawnPoint.ESpawnPointType eType in wave.PreferedSpawnPointOrder)
        {
            if (spawnPoints.ContainsKey(eType))
            {
                foreach (SpawnPoint sp in spawnPoints[eType])
                {
                    if (!sp.HasEnemyAndIsNotInWait1())
                    {
                        sp.SpawnWave(wave);
                        return;
                    }
                }
            }
        }
    }

    private void SpawnPointIsAvailable(SpawnPoint sp)
    {
        foreach (Wave wave in _waveList)
        {
            if (wave.characterSpawnDone(sp)) // a launched wave waiting for a spawn point takes this one
            {
                return;
            }
        }

        if (_lastWaveHasBeenLaunched)
        {
            spawnPoints[SpawnPoint.ESpawnPointType.E_SPAWN_POINT_TYPE_NONE].Remove(sp);
        }

        foreach (Wave wave in _waitingWaveList)
        {
            if (wave.characterSpawnDone(sp))  // to create an exception : some waves mut take to point that haven't been taken;
            {
                _toBeRemovedWaves.Add(wave); // no need to make operations on active waves YET

                _toBeAddedWaves.Add(wave); // for our exception waves
            }
        }
    }

    /// <summary>
    /// _patterns[key][i] holds the waves of the i-th category; _patterns[key][Count] the first wave
    /// of each category.
    /// </summary>
    private void AddPatternCategoryListToTheWaveList(List<WavePatternCategory> patternCategoryList, string key)
    {
        _patterns[key] = new List<List<Wave>>();
        foreach (WavePatternCategory wavePattern in patternCategoryList)
        {
            //each shoot zone take 2 waves
            WavePattern pattern = Resources.Load(wavePattern.category) as WavePattern;
            List<Wave> patternWaves = new List<Wave>();
            foreach (WaveConstructor waveConstructor in pattern.waveList)
            {
                WaveConstructor constructor = waveConstructor;
                Wave wave = new Wave(new Wave(ref constructor), wavePattern.spawnAndDestinationTemplate, wavePattern.characterType);
                wave._posInPattern = _patterns[key].Count;
                patternWaves.Add(wave);

                //the tutorial doesn't apply the death count
                if (_currentMission.missionType != EMission.E_MISSION_TUTO)
                {
                    Character.SomethingHappenToAnyCharacter -= ACharacterHasDied;
                    Character.SomethingHappenToAnyCharacter += ACharacterHasDied;
                }

                Crate.RewardEvent -= ACrateRewardHasBeenEarned;
                Crate.RewardEvent += ACrateRewardHasBeenEarned;
            }

            List<Wave> reversedPatternWaves = new List<Wave>(patternWaves);
            reversedPatternWaves.Reverse();

            if (!_patterns.ContainsKey(wavePattern.category))
            {
                _patterns[wavePattern.category] = new List<List<Wave>>();
            }
            _patterns[wavePattern.category].Add(patternWaves);

            if (!_patterns.ContainsKey(wavePattern.category + "Reverse"))
            {
                _patterns[wavePattern.category + "Reverse"] = new List<List<Wave>>();
            }
            _patterns[wavePattern.category + "Reverse"].Add(reversedPatternWaves);
            _patterns[key].Add(patternWaves);
        }
        _patterns[key].Add(_patterns[key].ConvertAll(waveList => waveList[0]));
    }

    private void LoadAllPatternsNeededForTheCurrentMission()
    {
        AddPatternCategoryListToTheWaveList(_currentMission.startWavePatternCategories, "start");
        AddPatternCategoryListToTheWaveList(_currentMission.loopWavePatternCategories, "loop");

        _activeWaves = new HashSet<Wave>();
        _waveList = new LinkedList<Wave>();
        _waitingWaveList = new LinkedList<Wave>();
        _toBeRemovedWaves = new List<Wave>();
        _toBeAddedWaves = new List<Wave>();
        for (int i = 0; i < _currentMission.startWavePatternCategories.Count; i++)
        {
            foreach (Wave wave in _patterns["start"][i])
            {
                _waveList.AddLast(wave); // the start waves, launched by LaunchWave
            }
        }

        //load the pattern of the game
        if (_currentMission.missionType == EMission.E_MISSION_TUTO)
        {
            WavePattern rescuePattern = Resources.Load("T01_RescueFirstPattern") as WavePattern;
            List<Wave> rescueWaveList1 = new List<Wave>();
            List<Wave> rescueWaveList1Reverse = new List<Wave>();
            foreach (WaveConstructor waveConstructor in rescuePattern.waveList)
            {
                WaveConstructor constructor = waveConstructor;
                Wave wave = new Wave(ref constructor);
                rescueWaveList1.Add(wave);
                rescueWaveList1Reverse.Add(wave);
                Character.SomethingHappenToAnyCharacter -= ACharacterHasDied;
                Character.SomethingHappenToAnyCharacter += ACharacterHasDied;
                Crate.RewardEvent -= ACrateRewardHasBeenEarned;
                Crate.RewardEvent += ACrateRewardHasBeenEarned;
            }
            rescueWaveList1Reverse.Reverse();
            if (_patterns.ContainsKey("TutoRescue1"))
            {
                _patterns["TutoRescue1"].Insert(0, rescueWaveList1); // jump to first tweenable wave 
            }
            else
            {
                _patterns["TutoRescue1"] = new List<List<Wave>>();
                _patterns["TutoRescue1"].Insert(0, rescueWaveList1); // jump to first tweenable wave 
            }

            if (_patterns.ContainsKey("TutoRescue1Reverse"))
            {
                _patterns["TutoRescue1Reverse"].Insert(0, rescueWaveList1Reverse); // jump to first tweenable wave 
            }
            else
            {
                _patterns["TutoRescue1Reverse"] = new List<List<Wave>>();
                _patterns["TutoRescue1Reverse"].Insert(0, rescueWaveList1Reverse); // jump to first tweenable wave 
            }

            HUDInGameBFFControl hudMan = InGameScene.Instance.HudInGameInstance;

            Wave.DispatchNextWaveIntroFx += hudMan.ActivateIntroPopup; // dispatch popup infos every tween, don't increment wave counter

            CameraController.Instance.CameraMovedEvent += hudMan.EnableIntroPopup;

            //enable powercircle + reward area binded to next wave timer
            Wave.FinalDispatchTimer += hudMan.EnableReloadWarnTimer; // warn timer to manualy confirm next wave. dispatch ONCE (final). infoplayer & timer counter + reading
            Wave.ReloadStarted += hudMan.EnableReloadManagementCircle; // power circle to manualy confirm next wave. dispatch ONCE (final). infoplayer
            Wave.ReloadEnded += hudMan.EnableReloadReward; // power circle to manualy confirm next wave. dispatch ONCE (final). infoplayer
        }

        if (_currentMission.missionType != EMission.E_MISSION_TUTO) // if the mission isn't a tuto mission
        {
            HashSet<Wave> wavesSeen = new HashSet<Wave>(); // a wave stands in several lists: it is hooked once
            foreach (List<List<Wave>> waveList in _patterns.Values)
            {
                foreach (List<Wave> curList in waveList)
                {
                    foreach (Wave curWave in curList)
                    {
                        if (!wavesSeen.Add(curWave))
                            continue;
                        if(AMissionIsInProgressOrStarted())
                        {
                            curWave.CharacterIsSpawnedAt += CharacterIsSpawnAtSpawnPoint;
                            curWave.NothingHasBeenSpawned += characterNotSpawned;
                            curWave.WaveEndEvent += WaveIsFinished;
                            curWave.NotAnyoneLeft += NoEnemyLeftInAWave;
                            curWave.WaveSpawnEvent += characterInWaitingPool;
                            curWave.WaitingNoMoreCharacter += characterInWaitingPoolHasFinished;
                        }
                        else
                        {
                            curWave.CharacterIsSpawnedAt -= CharacterIsSpawnAtSpawnPoint;
                            curWave.NothingHasBeenSpawned -= characterNotSpawned;
                            curWave.WaveEndEvent -= WaveIsFinished;
                            curWave.NotAnyoneLeft -= NoEnemyLeftInAWave;
                            curWave.WaveSpawnEvent -= characterInWaitingPool;
                            curWave.WaitingNoMoreCharacter -= characterInWaitingPoolHasFinished;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The entry of `missions` for the mission chosen in MissionVariables.
    /// </summary>
    private MissionDescription LoadCurrentMission()
    {
        EMission eMission = FindObjectOfType<MissionVariables>().nextMission;
        return missions.Find(mission => mission.missionType == eMission);
    }

    private bool AMissionIsInProgressOrStarted()
    {
        return _currentMission != null && !_hasAlreadyHandleVictoryOrGameOver;
    }

    private void CharacterIsSpawnAtSpawnPoint(SpawnPoint sp, Character character)
    {
        if (showDebugLogForNoSpawnReason)
        {
            Debug.Log("[WaveManager] " + character.name + " spawned at " + sp.name);
        }
    }

    public MissionDescription GetMissionDescription()
    {
        return _currentMission;
    }

    /// <summary>
    /// Starts the next wave of a mission whose waves are launched by hand.
    /// </summary>
    public void Next()
    {
        _isWaitingForManualNexWave = false;
        if (!_firstWaveHasBeenLaunched)
        {
            LaunchWave();
            return;
        }

        foreach (Wave wave in _waveList)
        {
            if (wave._nextWaveCondition == Wave.ENextWaveCondition.E_NEXT_WAVE_CONDITION_MANUAL && !wave.IsFinished)
            {
                wave.TriggerManually();
                return;
            }
        }
    }

    /// <summary>
    /// Seconds left before the scene is ready and the waves may come.
    /// </summary>
    public float GetTimeBeforeFirstWave()
    {
        return Mathf.Max(0.0f, 5.0f - _timeAccuBeforeSceneIsReady);
    }

    /// <summary>
    /// The enemies in play, plus those the running waves have still to spawn when asked.
    /// </summary>
    public int GetCurrentNumberOfEnemies(bool countWaitingOnes)
    {
        HashSet<Wave> waves = new HashSet<Wave>(_waveList);
        waves.UnionWith(_activeWaves);
        int count = 0;
        foreach (Wave wave in waves)
        {
            count += wave.NumberOfActiveEnemies;
            if (countWaitingOnes && !wave.IsFinished)
            {
                count += wave.TotalNumberOfUnits - wave.NumberOfActiveEnemies;
            }
        }
        return count;
    }

    /// <summary>
    /// Whether only the last wave is left.
    /// </summary>
    public bool EndIsNigh()
    {
        return _lastWaveHasBeenLaunched;
    }

    /// <summary>
    /// The task of the mission is done: the waves are dropped and the mission ends (see Update).
    /// </summary>
    public void TaskComplete()
    {
        _victory = true;
    }

    /// <summary>
    /// Calls in the mission's air support now: its supplies are dropped in a crate zone.
    /// </summary>
    public void StartAirSupport()
    {
        InGameScene.Instance.AirSupportManagerInstance.DropSupplies();
    }

    /// <summary>
    /// Calls the mission's air support at a random time between the two bounds (seconds).
    /// </summary>
    public void StartAirSupportAtRandomTime(float minTime, float maxTime, bool repeat)
    {
        _airSupportRepeat = repeat;
        _airSupportMinTime = minTime;
        _airSupportMaxTime = maxTime;
        Invoke("StartAirSupportAndRepeat", UnityEngine.Random.Range(minTime, maxTime));
    }

    private bool _airSupportRepeat;
    private float _airSupportMinTime;
    private float _airSupportMaxTime;

    private void StartAirSupportAndRepeat()
    {
        StartAirSupport();
        if (_airSupportRepeat)
        {
            StartAirSupportAtRandomTime(_airSupportMinTime, _airSupportMaxTime, true);
        }
    }

    public void registerADestinationZone(DestinationZone dz)
    {
        _destinationZones.Add(dz);
    }

    public void registerASpawnPoint(SpawnPoint sp)
    {
        if (!spawnPoints.ContainsKey(sp.Type))
        {
            spawnPoints[sp.Type] = new HashSet<SpawnPoint>();
        }

        spawnPoints[sp.Type].Add(sp);

        SpawnPoint.spawnPointIsAvailableEvent -= SpawnPointIsAvailable;
        SpawnPoint.spawnPointIsAvailableEvent += SpawnPointIsAvailable;
    }
    
    private void ACharacterHasDied(GameObject character, Character.ECharacterEventType eEventType)
    {
        if (eEventType == Character.ECharacterEventType.E_CHARACTER_EVENT_DIED)
        {
            ValbezoGameAccessor._Instance.UpdateQuestProgression((int)Character.EACharacterQuestType.EAEQT_SOLDIER_NAME, 1);
        }
    }

    private void ACrateRewardHasBeenEarned(Crate sender, CratePattern.ERewardType eRewardType, int amount)
    {
        if (eRewardType == CratePattern.ERewardType.E_MONEY)
        {
            InGameScene.Instance.HudInGameInstance.AddMoney(amount);   
        }
    }

    void OnDrawGizmosSelected()
    {
        if (_waveList != null)
        {
            if (_toBeRemovedWaves != null)
            {
                foreach (Wave curWave in _toBeRemovedWaves)
                {
                    curWave.OnDrawGizmosSelected();
                }
            }
        }
    }

    static float gizmoSphereSize = 0;
    void OnDrawGizmos()
    {
        gizmoSphereSize = 0; // each drawing grows the spheres from the start again
        if (_waveList != null)
        {
            if (_activeWaves != null)
            {
                foreach (Wave curWave in _activeWaves)
                {

                    if (curWave.displayGizmos)
                    {
#if UNITY_EDITOR
                        GUIStyle fontStyle = new GUIStyle();
                        fontStyle.normal.textColor = Color.white;
                        fontStyle.fontStyle = FontStyle.Bold;
                        fontStyle.fontSize = 12;
                        fontStyle.alignment = TextAnchor.LowerRight;
                        Vector3 labelPosition = WaveToolBox.ApplyScaleToPosition(curWave.zone.transform.position, GameDataManager.Instance.MapScale);
                        UnityEditor.Handles.Label(labelPosition, curWave.GetName(), fontStyle);
#endif

                        if (gizmoSphereSize == 0)
                            gizmoSphereSize = 0.4f;

                        int colorVariation = (int)gizmoSphereSize;
                        Gizmos.color = new Color((float)(colorVariation % 255) / 255, (float)((colorVariation / 255) % 255) / 255, 0);
						Vector3 newPos = WaveToolBox.ApplyScaleToPosition(curWave.zone.transform.position, GameDataManager.Instance.MapScale);
                        if (curWave.tweenType != Wave.ETweenType.ET_AroundShootzone)
                        {
                            Gizmos.DrawSphere(newPos, gizmoSphereSize);
                        }

                        foreach (Wave curSubWave in curWave._moreWave.Values)
                        {
							Vector3 newPos2 = WaveToolBox.ApplyScaleToPosition(curSubWave.zone.transform.position, GameDataManager.Instance.MapScale);
                            if (curSubWave.tweenType != Wave.ETweenType.ET_AroundShootzone)
                            {
                                Gizmos.DrawSphere(newPos2, gizmoSphereSize);
                            }
                        }

                        gizmoSphereSize += 1.3f;
                    }
                        curWave.OnDrawGizmos();
                    
                }
            }
        }
    }

    private void characterInWaitingPoolHasFinished(Wave sender)
    {
        if (sender.isStarter)
        {
            if (_patterns != null)
            {
                if (_patterns["TutoRescue1"] != null && _patterns["TutoRescue1"].Count > 0 && _patterns["TutoRescue1"][0] != null && _patterns["TutoRescue1"][0].Count > 0)
                {

	                if (_patterns["TutoRescue1"][0][0].currentSpawnPoint != null)
						_patterns["TutoRescue1"][0][0].currentSpawnPoint.Reset();
	                _patterns["TutoRescue1"].Insert(0, _patterns["TutoRescue1Reverse"][0]);
	                _patterns["TutoRescue1Reverse"].RemoveAt(0);

                    InGameScene.Instance.HudInGameInstance.EnableIntroPopup(_patterns["TutoRescue1"][0][0]);

	                CameraController.Instance.MoveTopViewToward(_patterns["TutoRescue1"][0][0].zone);
                }
                else { Debug.LogError("trying to build a tuto rescue that doenst exits"); }
            }
        }
    }

    private void characterInWaitingPool(Wave sender, int nbChar)
    {
        if (sender.isStarter) // in tuto mission, it's all the time a starter
        {
			RescueTeam.Hide(false);

			if (_patterns != null)
			{
				if (_patterns["TutoRescue1"] != null && _patterns["TutoRescue1"].Count > 0 && _patterns["TutoRescue1"][0] != null && _patterns["TutoRescue1"][0].Count > 0)
				{

					_patterns["TutoRescue1"][0][0].currentSpawnPoint.Reset();
				}
				else { Debug.LogError("trying to build a tuto rescue that doenst exits"); }
			}
        }
    }

    public void characterNotSpawned(object sender, ENotSpawnedCause because)
    {
        if (showDebugLogForNoSpawnReason)
        {
            Debug.Log("[WaveManager] " + (sender as Wave).GetName() + " spawned nobody: " + because);
        }

        if (!sender.Equals(null))
        {
            if ((sender as Wave).isStarter) // in tuto mission, it's all the time a starter
            {
				RescueTeam.Hide(false);

				if (_patterns != null)
				{
					if (_patterns["TutoRescue1"] != null && _patterns["TutoRescue1"].Count > 0 && _patterns["TutoRescue1"][0] != null && _patterns["TutoRescue1"][0].Count > 0)
					{

						_patterns["TutoRescue1"][0][0].currentSpawnPoint.Reset();
					}
					else { Debug.LogError("trying to build a tuto rescue that doenst exits"); }
				}
            }
        }
    }

    public enum ENotSpawnedCause
    {
        E_NOT_SPAWNED_CAUSE_NO_SHOOTZONE,
        E_NOT_SPAWNED_CAUSE_NO_SPAWNPOINT,
        E_NOT_SPAWNED_CAUSE_EMPTY_POOL
    };
}




[System.Serializable]
public class WaveConstructor
{
    public WaveTemplate template;
    public Wave.ELootOverrideType OverrideLootMethod;
    public CratePattern OverridenLootPattern;
    public float OverridenLootChance;
    public Wave.ENextWaveCondition nextWaveCondition;
    public float waveTimer;
}



public class WavePattern : ScriptableObject
{
    public List<WaveConstructor> waveList;
}
