/*
 * Base for a long-press power. Holding charges it (E_POWER_LONG_PRESS_LOADING) until the charge
 * completes (E_POWER_LONG_PRESS_LOADED). Release calls PowerEnd, which fires through
 * ExtraLoadingOver and doubleLongPressShoot only from the loaded state and otherwise tears the
 * feedback down. The Feedback* methods drive these transitions and create or destroy the loading,
 * moving, sound and no-visibility effects kept in the _local* fields. Update runs only after
 * EnableInput(true); it ticks the shell cooldown and toggles the Shoot animation by whether a
 * shell is loaded.
 */
using UnityEngine;
using System;

public abstract class WeaponSlideZone : AbstractWeapon 
{
	#region private variables

	[SerializeField]
	private float _longpressLoadingDelay;
	
	[SerializeField]
	protected SimpleMagazineController _magazine;
	
	[SerializeField]
	protected DamageProperties _damage;
	
	[SerializeField]
	protected RangeProperties _range;
	
	[SerializeField]
	protected float _detectionRadius;

	[SerializeField]
	protected Transform _shootingPoint;

	/// <summary>
	/// Extra damage of explosive bullets, set by the upgrade.
	/// </summary>
	protected DamageProperties _explosionDamage;
	
	[SerializeField]
	private GameObject _longPressLoadingFeedbackPrefab;
	
	[SerializeField]
	private SimpleFx _movingFeedbackPrefab;
	
	[SerializeField]
	protected SimpleFx _soundFxPrefab;
	
	[SerializeField]
	private GameObject _noVisibilityProjector;
	
	[SerializeField]
	private GameObject _inputColliderPrefab;
	
	private GameObject _localLongPressLoadingFeedback;
	
	private SimpleFx _localMovingFeedback;
	protected SimpleFx _localSoundFx;

	private GameObject _localNoVisibilityProjector;

	private GameObject _localInputCollider;
	
	/// <summary>
	/// E_NONE is the rest state PowerEnd always returns to; the other two mark a charge in progress
	/// and a charge ready to fire.
	/// </summary>
	public enum EInGameInputContext {
		E_POWER_LONG_PRESS_LOADING,
		E_POWER_LONG_PRESS_LOADED,	
		E_NONE
	}

	[SerializeField]
	private GameObject _booleanDetectionPrefab;
	protected BooleanTriggerAreaDetection _hittableDetector;

	/// <summary>
	/// Refreshed from the ship's skin in ShootHittable; when false the shot sets ScoreManager.hit.
	/// </summary>
	protected bool hasUpdgradeFireControl = false;
	
	private EInGameInputContext _currContext = EInGameInputContext.E_NONE;

	private bool _visibility = true;
	
	private bool _inputsEnabled = false;
	private bool _animationSpeedSet = false;
	
	protected abstract void			ExtraStart();
	
	/// <summary>
	/// PowerEnd raises doubleLongPressShoot only when a handler exists, but ShootHittable invokes
	/// doubleLongPressEnded directly, so a handler must be attached before a shot.
	/// </summary>
	public System.Action			doubleLongPressShoot;
	public System.Action			doubleLongPressEnded;
	
	private bool	_isDraggingPower;

	private bool	_autoFireAuthorizeShooting;
	
	#endregion	
	
	#region AbstractWeapon methods to be overridden
	
	protected WeaponSlideZone()
	{
		// Subscribing here covers the first scene; EnableInput and CancelLoading add or remove the
		// handler again later.
		OnExitScene += OnStartExitScene;		// Stop updating after the destruction of the level
		_registeredOnExitSceneExtra = true;
	}
	
	protected override void ExtraOnDestroy()
	{
		_magazine.Destroy();
		ExtraExtraOnDestroy();
	}
	
	protected virtual void ExtraExtraOnDestroy() { }

	public override AbstractMagazine Magazine
	{
		get
		{
			return _magazine;
		}
	}
	
	#endregion
	
	#region MonoBehaviour methods 

	private bool _registeredOnExitSceneExtra = false;

	/// <summary>
	/// Hands the moving feedback prefab and its pool to SoundManager, then sizes the hit detector.
	/// </summary>
	private void	Start()
	{
		// Pools init
		SoundManager.getInstance.feedbacks = _movingFeedbackPrefab;
		SoundManager.getInstance.feedbackPool = _movingFeedbackPrefab.pool;


		// Detection init
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		_hittableDetector = gameObject.GetComponent<BooleanTriggerAreaDetection>();
		// The detector is set up only when both a BoxCollider and a BooleanTriggerAreaDetection
		// exist; otherwise no DetectionDone handler is attached. The box reaches forward, so a
		// _detectionRadius of 4 gives a depth of 8 centred 4 ahead.
		if(bc != null && _hittableDetector != null)
		{
			// Resize the detector
			bc.size = new Vector3(0.5f, 5f, _detectionRadius * 2f);
			bc.center = new Vector3(0f, 0.5f, _detectionRadius);
			SetUpgradeValue( EUpgradeType.E_RANGE_IMPROVED );
			// Each detection grants one of every daily weapon mission item whose count is below 1.
			// It then shows OUT_OF_RANGE at the detection edge if the maximum distance was
			// reached, or WEAK_SIGNAL at the first blocker.
			_hittableDetector.DetectionDone += delegate(BooleanTriggerAreaDetection sender)
			{
				for( int i = 0; i < DailyMissionManager.getInstance.dailyWeaponMissions.Length; ++i )
				{
                    if (userInventory.getNumberOf(DailyMissionManager.getInstance.dailyWeaponMissions[i].inGameLabel) < 1)
						userInventory.AddItem(DailyMissionManager.getInstance.dailyWeaponMissions[i].inGameLabel, 1);
				}
				if(sender.MaxDistanceReached)
				{
					DisplayFeedback(FXManager.powerType.OUT_OF_RANGE, 
						transform.position + new Vector3(0, 0, _detectionRadius));
				}
				else if(sender._bgoBlockers.Count > 0)
				{
					DisplayFeedback(FXManager.powerType.WEAK_SIGNAL, sender._bgoBlockers[0].transform.position);
				}
			};
		}

		_magazine.Start();
		ExtraStart();
	}
	
	
	/// <summary>
	/// Divides _longpressLoadingDelay by the AudioRatio of the first activated STEALTH gameplay
	/// item: a ratio of 2 turns a delay of 1.0 into 0.5, and with no such item the delay is
	/// unchanged. Each call compounds on the stored field.
	/// </summary>
	private void	UpgradeLoadingDelay()
	{
		float longpressDurationRatio;
		ScoreManager scoreManager;
		GameplayItem[] gameplayItems;
		
		longpressDurationRatio = 1f;
		
		scoreManager = ScoreManager.getInstance;
		if(scoreManager != null &&
			scoreManager.gameplayItems != null)
		{
			gameplayItems = scoreManager.gameplayItems;
			for(int i = 0; i < gameplayItems.Length ; i++)
			{
				if(gameplayItems[i].Activated &&
					gameplayItems[i].Name() == GameplayItem.ItemName.STEALTH)
				{		
					longpressDurationRatio = (gameplayItems[i] as UpgradeZoneDetection).AudioRatio;
					break;
				}
			}
		}
				
		_longpressLoadingDelay *= (1f/longpressDurationRatio);
	}
	

	private void	Update()
	{
		if(_inputsEnabled == false)
		{
			return;
		}
		
		// Only the shell cooldown is ticked here; this weapon never calls the magazine's full
		// Update.
		_magazine.UpdateShellCooldownOnly();
		
		// Just animate the gun if the magazine is loaded
        if (_magazine.IsCurrentShellLoaded())
        {
            playAnim("Shoot", true);
            if (!_animationSpeedSet)
            {
                _animationSpeedSet = true;
                // Set once: the animation speed becomes 1 / fireDelay of the first spawn config on
                // the grandparent's BaseEnemyBehavior, so a fireDelay of 0.5 plays the shot at
                // speed 2.
                GetComponent<UnitAnimation_AnimationBased>().animationSpeed = 1 / transform.parent.parent.GetComponent<BaseEnemyBehavior>().spawnConfig[0].getParams().fireDelay;
            }
        }
        else
        {
            playAnim("Shoot", false);
        }
	}
	
	#endregion
	
	
	#region Weapon state machine methods 
	
	/// <summary>
	/// Counts the shot. Unless the player's CoolerDamageTakenCpt stat reads true, it sets
	/// ScoreManager.hit when the ship lacks the fire-control bonus. With no ship it returns before
	/// reloading or signalling the end.
	/// </summary>
	private void	ShootHittable()
	{
		GameObject spaceship;

		StatInGameManager.getInstance.shotCpt += 1;		// Stat
		
		if(Obfuscator.decrypt(GlobalStatsPlayerPrefs.playerEntireStats.CoolerDamageTakenCpt) == false)
		{
			spaceship = Root.Instance.spaceShip;
			if(spaceship == null)
			{
				return;
			}
			hasUpdgradeFireControl = spaceship.GetComponent<SkinShipProperties>().getBonusUpgradeFireControl();
			if(hasUpdgradeFireControl == false)
			{
				ScoreManager.getInstance.hit = true;
			}
		}
		
		// Refills the magazine and restarts its shell cooldown before doubleLongPressEnded runs.
		_magazine.Reload();

		doubleLongPressEnded();
	}

	/// <summary>
	/// Destroys the live moving and sound effects, nulls their fields and switches off input on
	/// _inputColliderPrefab's PowerfulSlideZone.
	/// </summary>
	private void OnStartExitScene()
	{
		_registeredOnExitSceneExtra = false;
		if(_localMovingFeedback != null)
		{
			GameObject.Destroy(_localMovingFeedback.gameObject);
			_localMovingFeedback = null;
		}

		if(_localSoundFx != null)
		{
			GameObject.Destroy(_localSoundFx.gameObject);
			_localSoundFx = null;
		}
		
		if( null != _inputColliderPrefab )
		{
			_inputColliderPrefab.GetComponent<PowerfulSlideZone>().EnableInput = false;
		}
	}

	public override void		EnableInput(bool enable)
	{
		HittableConfiguration hc;

		// _registeredOnExitSceneExtra stops repeated EnableInput(true) calls from adding the exit
		// handler twice; removing a delegate that is not attached is a no-op in C#.
		// HittableConfiguration, when present, mirrors the input state in synchronizeWithOutPower.
		if(enable == true)
		{
			if(_registeredOnExitSceneExtra == false) {
				OnExitScene += OnStartExitScene;	// We need to make sure we're registered if we are re-enabling the input after starting the exit scene sequence.
				_registeredOnExitSceneExtra = true;
			}
		}
		else
		{
			// We can call this even if we're not registered
			OnExitScene -= OnStartExitScene;
			_registeredOnExitSceneExtra = false;
		}
		_inputsEnabled = enable;		
		InGameInputController.LoadingThenSlidingEvents events;
		if (_inputController != null)
		{
			events = _inputController.weaponDoubleLongPressEvents;
			events.begin -= OnPowerBegin;
			events.finishLoading -= OnPowerLoaded;
			events.move -= OnPowerMoving;
			events.end -= FeedbackPowerEnded;
			events.cancel -= FeedbackPowerLoadingCancelled;
		}
		_inputController = InGameScene.Instance.InGameInputControllerInstance;
		if (enable)
		{
			events = _inputController.weaponDoubleLongPressEvents;
			events.begin += OnPowerBegin;
			events.finishLoading += OnPowerLoaded;
			events.move += OnPowerMoving;
			events.end += FeedbackPowerEnded;
			events.cancel += FeedbackPowerLoadingCancelled;
		}
		
		hc = GetComponent<HittableConfiguration>();
		if (hc != null)
			hc.synchronizeWithOutPower = _inputsEnabled;
	}
	
	private void	FinishLoading()
	{
		_currContext = EInGameInputContext.E_POWER_LONG_PRESS_LOADED;
	}
	
	/// <summary>
	/// Aims at the ground under the finger, and shoots there while a shell is loaded.
	/// </summary>
	private void	PowerMove()
	{
		Vector3 target = GesturePointOnGround();
		ExtraUpdate(target);
		if (_magazine.IsCurrentShellLoaded())
		{
			ProcessShooting(target);
		}
	}
	
	private void	EndDrag()
	{
		_isDraggingPower = false;
		
		PowerEnd();
		
	}
	
	/// <summary>
	/// Unregisters the exit handler, stops the moving and sound effects and destroys the loading
	/// feedback and no-visibility projector.
	/// </summary>
	private void	CancelLoading()
	{
		if(_registeredOnExitSceneExtra == true) {
			OnExitScene -= OnStartExitScene;
			_registeredOnExitSceneExtra = false;
		}
		
		if(_localMovingFeedback != null)
		{
			_localMovingFeedback.StopFx();
		}
		
		if(_localSoundFx != null)
		{
			_localSoundFx.StopFx();
		}
		
		if(_localLongPressLoadingFeedback != null)
		{
			Destroy(_localLongPressLoadingFeedback);
		}

		if(_localNoVisibilityProjector != null)
		{
			Destroy(_localNoVisibilityProjector);
		}
	}
	
	private void	PowerEnd()
	{		
		
		// Firing requires the loaded state, and any other state counts as an early release and
		// cancels. In both cases the context returns to E_NONE and Idle plays.
		if(_currContext == EInGameInputContext.E_POWER_LONG_PRESS_LOADED)
		{	// Weapon is charged so it can be fired
			ExtraLoadingOver();

			if(doubleLongPressShoot != null)
			{
				doubleLongPressShoot();
			}
			ExtraPowerEnd();
		}
		else
		{	// User just made a long press but not enough to fire !
			CancelLoading();
		}
		
		_currContext = EInGameInputContext.E_NONE;	// Be back to the initial state

		playAnim("Idle", true);
	}


    protected abstract void ExtraPowerEnd();
	
	protected abstract void	ExtraLoadingOver();

	protected abstract void	ProcessShooting(Vector3 target);

	protected abstract void	ExtraUpdate(Vector3 target);

	#endregion
	
	#region Fed methods about power	
	
	/// <summary>
	/// Enters the loading state and places the loading feedback at vPos, unless a cheatMissile mode
	/// overrides it. The top corners sit at x ±0.6 and z 0.3 of screen height, so height 100 gives
	/// (±60, 1.5, 30). E_ON_GENERAL sits 0.1 of the height beyond the UnitFaction spawn point's z,
	/// or beyond 0 without one.
	/// </summary>
	private void	FeedbackPowerLoading(Vector3 vPos)
	{		
		_currContext = EInGameInputContext.E_POWER_LONG_PRESS_LOADING;
		
		GameObject go;
		UnitFaction uf;
		BaseEnemyBehavior bebv;
		switch(ScoreManager.getInstance.cheatMissile) {
			case ScoreManager.ECheatMissile.E_TOP_LEFT_CORNER:
				vPos = new Vector3(-Root.Instance.cachedScreenManager.height* 0.6f, 1.5f, Root.Instance.cachedScreenManager.height* 0.3f);
			break;
			case ScoreManager.ECheatMissile.E_TOP_RIGHT_CORNER:
				vPos = new Vector3(Root.Instance.cachedScreenManager.height* 0.6f, 1.5f, Root.Instance.cachedScreenManager.height* 0.3f);
			break;
			case ScoreManager.ECheatMissile.E_ON_GENERAL:
				uf = UnitFaction.getInstance;
				go = (uf != null) ? uf.gameObject : GameObject.Find("UnitFaction");
				bebv = (go != null) ? go.GetComponent<BaseEnemyBehavior>() : null;
				vPos = new Vector3(0, 1.5f, Root.Instance.cachedScreenManager.height* 0.1f + (bebv != null ? bebv._spawnPoint.z : 0f));
			break;
			default:
			break;
		}
		
		SetFeedback(ref _localLongPressLoadingFeedback ,_longPressLoadingFeedbackPrefab, ref vPos, true);
		// The new feedback's PowerfulSlideZone takes input so the drag continues on it.
		if(_localLongPressLoadingFeedback)
		{
			_localLongPressLoadingFeedback.GetComponent<PowerfulSlideZone>().EnableInput = true;
		}
	}
	
	/// <summary>
	/// Marks the charge complete, returns to Idle and removes the loading feedback.
	/// </summary>
	private void	FeedbackPowerLoaded(Vector3 vPos)
	{
		FinishLoading();
		
		playAnim("Idle", true);
		
		DestroyFx(ref _localLongPressLoadingFeedback);
	}
	
	/// <summary>
	/// Moving also counts as loaded. The effects come from the live loading feedback if there is
	/// one, otherwise from the prefabs' pools. Their OnEnd handlers null the fields so later calls
	/// see no live effect.
	/// </summary>
	private void	FeedbackPowerMoving(Vector3 vPos)
	{
		_currContext = EInGameInputContext.E_POWER_LONG_PRESS_LOADED;
		
		// Raised on every frame of the drag: the effects are set up once, while none is live.
		if(_localMovingFeedback != null)
		{
			PowerMove();
			return;
		}
		
		if(_localLongPressLoadingFeedback)
		{
			_localMovingFeedback = _localLongPressLoadingFeedback.GetComponent<SimpleFx>();
			_localSoundFx = _localLongPressLoadingFeedback.GetComponent<SimpleFx>();			
		}else{
			_localMovingFeedback = _movingFeedbackPrefab.pool.Instantiate().GetComponent<SimpleFx>();
			_localSoundFx = _soundFxPrefab.pool.Instantiate().GetComponent<SimpleFx>();
		}
		
		_localMovingFeedback.gameObject.SetActiveRecursively(true);
		_localSoundFx.gameObject.SetActiveRecursively(true);	
			
		_localMovingFeedback.Fading_ON = false;
		_localMovingFeedback.fXEndEvent += delegate(GameObject sender) {	// FXs end signal
			_localMovingFeedback = null;
		};
		_localSoundFx.fXEndEvent += delegate(GameObject sender) {	// FXs end signal
			_localSoundFx = null;
		};
		
		PowerMove();		
	}
	
	private void	FeedbackPowerVisibilityChanged(bool visibility)
	{
		GameObject go;
		UnitFaction uf;
		BaseEnemyBehavior bebv;
		Vector3 vPos;

		// Repeated reports of the same visibility are ignored. Losing visibility places the
		// no-visibility projector at the loading positions raised to 2.3, or at z 0.8 of screen
		// height by default. It then disables the loading feedback's collider, or ends the power
		// if there is no feedback. Regaining visibility removes the projector and re-enables the
		// collider.
		if(_visibility == visibility)
		{
			return;
		}
		
		_visibility = visibility;
		
		if(visibility == false)
		{	// Power has no visibility
			switch(ScoreManager.getInstance.cheatMissile) {
				case ScoreManager.ECheatMissile.E_TOP_LEFT_CORNER:
					vPos = new Vector3(-Root.Instance.cachedScreenManager.height* 0.6f, 2.3f, Root.Instance.cachedScreenManager.height* 0.3f);
				break;
				case ScoreManager.ECheatMissile.E_TOP_RIGHT_CORNER:
					vPos = new Vector3(Root.Instance.cachedScreenManager.height* 0.6f, 2.3f, Root.Instance.cachedScreenManager.height* 0.3f);
				break;
				case ScoreManager.ECheatMissile.E_ON_GENERAL:
					uf = UnitFaction.getInstance;
					go = (uf != null) ? uf.gameObject : GameObject.Find("UnitFaction");
					bebv = (go != null) ? go.GetComponent<BaseEnemyBehavior>() : null;
					vPos = new Vector3(0, 2.3f, Root.Instance.cachedScreenManager.height* 0.1f + (bebv != null ? bebv._spawnPoint.z : 0f));
				break;
				default:
					vPos = new Vector3(0, 2.3f, Root.Instance.cachedScreenManager.height* 0.8f);
				break;
			}
			SetFeedback(ref _localNoVisibilityProjector, _noVisibilityProjector, ref vPos);
			if(_localLongPressLoadingFeedback)
			{
				EnableCollider(ref _localLongPressLoadingFeedback, false);
			}
			else
			{
				PowerEnd();
			}
		}
		else
		{	// Power has visibility
			DestroyFx(ref _localNoVisibilityProjector);
			if(_localLongPressLoadingFeedback)
			{
				EnableCollider(ref _localLongPressLoadingFeedback, true);
			}
		}
	}

	/// <summary>
	/// Only a refusal ends the power; an authorisation leaves the current state as it is.
	/// </summary>
	private void	ProcessAutoFireAuthorization(bool autoFireAuthorizeShooting)
	{
		if(autoFireAuthorizeShooting == false)
		{
			PowerEnd();
		}

	}

	private float	OnPowerBegin()
	{
		FeedbackPowerLoading(GesturePointOnGround());
		return _longpressLoadingDelay;
	}

	private void	OnPowerLoaded()
	{
		FeedbackPowerLoaded(GesturePointOnGround());
	}

	private void	OnPowerMoving()
	{
		FeedbackPowerMoving(GesturePointOnGround());
	}

	private void	FeedbackPowerEnded()
	{
		PowerEnd();
	}
	
	private void	FeedbackPowerLoadingCancelled()
	{
		CancelLoading();
	}
	
	private static void enableFx(GameObject fx)
	{
		fx.SetActiveRecursively(true);
	}
	private static void disableFx(GameObject fx)
	{
		fx.SetActiveRecursively(false);
	}
	private static void repoolFx(GameObject fx)
	{
		fx.GetComponent<AbstractStoppableFx>().StopFx();
	}
	private void destroyFx(GameObject fx)
	{
		Destroy(fx);
	}
	private void stopAndRepoolFx(GameObject fx)
	{
		SimpleFx simpleFx = fx.GetComponent<SimpleFx>();
		simpleFx.StopFx(go => simpleFx.pool.ObjectBackToPool(go));
	}

	/// <summary>
	/// Applies the upgrade when the player owns it.
	/// </summary>
	private void SetUpgradeValue(EUpgradeType eUpgrade)
	{
		if (IsUpgradeOwned(Type, eUpgrade))
		{
			Upgrade(eUpgrade);
		}
	}

	private void playAnim(string animationName, bool play)
	{
		if (play)
		{
			animation.Play(animationName);
		}
		else
		{
			animation.Stop(animationName);
		}
	}

	/// <summary>
	/// Shows the feedback made from prefab at position, creating it into localFx when needed.
	/// </summary>
	private void SetFeedback(ref GameObject localFx, GameObject prefab, ref Vector3 position)
	{
		if (localFx == null)
		{
			localFx = (GameObject)Instantiate(prefab);
		}
		localFx.transform.position = position;
		localFx.SetActive(true);
	}

	/// <summary>
	/// Same, with the feedback's collider taking the drag or not.
	/// </summary>
	private void SetFeedback(ref GameObject localFx, GameObject prefab, ref Vector3 position, bool enableInput)
	{
		SetFeedback(ref localFx, prefab, ref position);
		EnableCollider(ref localFx, enableInput);
	}

	private void DestroyFx(ref GameObject localFx)
	{
		if (localFx != null)
		{
			Destroy(localFx);
			localFx = null;
		}
	}

	private void EnableCollider(ref GameObject localFx, bool enable)
	{
		localFx.GetComponent<Collider>().enabled = enable;
	}
	
	#endregion	
}
