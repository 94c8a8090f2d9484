/*
 * Base for weapons that lob explosive shells with a long press. A press starts loading, and Update
 * marks the throw loaded once the hold lasts _longpressLoadingDelay. Moving then updates the aim,
 * the ground marker and the arc; releasing fires if the last move found ground and a shell is
 * ready. Each shot takes a pooled projectile and shows a hit-location decal for it. On the hit,
 * the decal goes and a pooled explosion detection damages what lies around the destination.
 * Subclasses add to the shot, the explosion and its hits through the Extra hooks. Scene exit
 * clears all shots and feedback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract partial class WeaponParabolicExplosive : AbstractWeapon
{
	// nested type =============================================================
	
	public enum InGameInputContext
	{
		E_POWER_LONG_PRESS_LOADING,
		E_POWER_LONG_PRESS_LOADED,
		E_NONE
	}

	/// <summary>
	/// Raised once per press, when loading completes.
	/// </summary>
	public event Action longPressLoaded;

	/// <summary>
	/// Raised on a loaded release that found ground: true if a shell was fired, false if the
	/// magazine had none.
	/// </summary>
	public event Action<bool> longPressShoot;
	
	/// <summary>
	/// Raised for each projectile hit, after its explosion starts.
	/// </summary>
	public event Action longPressHit;
	
	/// <summary>
	/// Raised by Cancel: an input cancel, disabling inputs, or a release that was not loaded or did
	/// not find ground.
	/// </summary>
	public event Action longPressCanceled;

	// serialized data =========================================================
	
	[SerializeField]
	protected SimpleMagazineController _magazine;

	[SerializeField]
	private float			_longpressLoadingDelay;

	[SerializeField]
	private float			_projectileFlyingTime;
	
	[SerializeField]
	private RangeProperties	_range;
	
	[SerializeField]
	private DamageProperties _damage;

	/// <summary>
	/// UpgradeExplosionSize copies the upgraded radius into this field and into
	/// _damage.effectRadius.
	/// </summary>
	[SerializeField]
	private float			_explosionDetectionRadius;
	[SerializeField]
	private float			_upgradedExplosionDetectionRadius;

	[SerializeField]
	private Pool			_projectilesPool;
	[SerializeField]		
	private Pool			_explosionPool;
	[SerializeField]
	private Pool			_explosionFxPool;
	[SerializeField]
	private Pool			_upgradedSizeExplosionFxPool;
	[SerializeField]
	private Pool			_shotFxPool;
	[SerializeField]
	private Pool			_hitLocationFeedbackPool;
	
	// Visual feedback for hit target: one for each active target
	private Dictionary<PowerProjectileParabolic, GameObject> _activeHitLocationFeedbacks;

	[SerializeField]
	private GameObject		_longPressFeedbackPrefab;
	private GameObject		_localLongPressLoadingFeedback;
	
	[SerializeField]
	private SimpleFx		_groundTargetMoveFeedbackPrefab;
	private SimpleFx		_localGroundTargetMoveFeedback;

	[SerializeField]
	private GameObject		_noVisibility;
	private GameObject		_localNoVisibility;

	[SerializeField]
	private Material			_arrowMaterial;
	
	/// <summary>
	/// Height added to the midpoint of every arc. It is passed to the projectile's Init as the
	/// control argument and to the decal controller as the target height.
	/// </summary>
	[SerializeField]
    private float _controlPointAltitude = 400.0f; // centimeters
	private Abstract2DFunction _localArrow;
	
	/// <summary>
	/// _loading means the press is held and counting; _loaded means the hold reached the delay;
	/// _visibility means the last move found ground. A release fires only when both _loaded and
	/// _visibility are true.
	/// </summary>
	private bool		_loading;
	private bool _visibility;
	private bool _inputsEnabled = false;
	/// <summary>
	/// Set at the end of Start; until then, EnableInput only switches the global input state.
	/// </summary>
	private bool _bStarted = false;
	private bool _animationSpeedSet = false;
	private bool _loaded;
	private float _loadingTime;
	private Vector3 _aim;
	
	private bool _registeredOnExitSceneExtra;

	// Initialization ==========================================================

	protected WeaponParabolicExplosive() {}

	public override AbstractMagazine Magazine
	{
		get
		{
			return _magazine;
		}
	}

	protected float LongpressLoadingDelay 
	{
		set 
		{
			// Update compares the hold time against this every frame, so a change also applies to
			// a press that is already loading.
			_longpressLoadingDelay = value;
		}
	}
	
	protected float ProjectileFlyingTime 
	{
		set 
		{
			// Shoot reads this, so a change applies to the next throw.
			_projectileFlyingTime = value;
		}
	}

	protected override void ExtraOnDestroy()
	{
		_magazine.Destroy();
		if (_registeredOnExitSceneExtra)
		{
			InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
		}

		// Start instantiated the ground marker and the long-press feedback at the scene root, so
		// they are destroyed here with the weapon; the null checks cover a weapon whose Start
		// never ran.
		if (_localGroundTargetMoveFeedback != null)
		{
			DestroyImmediate(_localGroundTargetMoveFeedback.gameObject);
		}
		
		if (_localLongPressLoadingFeedback != null)
		{
			DestroyImmediate(_localLongPressLoadingFeedback.gameObject);
		}
	}

	/// <summary>
	/// Runs once for each explosion object the pool creates.
	/// </summary>
	private void InitExplosionPool(GameObject go)
	{
		// the explosion is a static detection that will hit the stuff around him
		TriggersAreaDetection localDetection = go.GetComponent<TriggersAreaDetection>();
		localDetection.rejectedHittables = rejectedHittables;
		// Every hittable entering the blast takes _damage first, then the subclass hook adds its
		// own hit.
		localDetection.hittableEnterEvent += delegate(TriggersAreaDetection sender, Hittable hitted) { hitted.Hit(_damage); ExtraHitInExplosion(hitted); };

		// uses self localPosition for localHitPoint settings, and also self position ref for PositionOf(h).y == surface height (during ConeDetection FakeMap use)
		localDetection.shouldMovePower = false;
	}

	/// <summary>
	/// Called on every blast with the pooled explosion object. It pairs a pooled explosion fx with
	/// the object's detection, starts the detection, and parents the fx to it.
	/// </summary>
	private void InitExplosion (GameObject go)
	{
		// instance 
		SimpleFx localExplosion = _explosionFxPool.ObjectFromPool().GetComponent<SimpleFx>();
		localExplosion.transform.localPosition = go.transform.position;
		localExplosion.transform.position = go.transform.position;
		localExplosion.detection = go.GetComponent<TriggersAreaDetection>();
		localExplosion.Init(null, DeactivateProjectile, _explosionDetectionRadius);
		
		TriggersAreaDetection areaDetection = localExplosion.detection;

		// tell the area detection what to do when done; the pooled detection keeps its handler, so
		// removing it first stops a reused one from getting it twice
		areaDetection.detectionDoneEvent -= ExplosionDetectionDone;
		areaDetection.detectionDoneEvent += ExplosionDetectionDone;

		// start the detection
		areaDetection.StartDetection(0.0f, 0.0f);
		
		// set this effect parent to the stencil's (final destination)
		localExplosion.transform.parent = localExplosion.detection.transform;
	}

	private void InitGroundFeedbackPool(GameObject go)
	{
		AbstractSkinnedTextureProjector groundFeedback = go.GetComponent<AbstractSkinnedTextureProjector>();
		groundFeedback.InitWithTarget(Eye.instance.skinnedObject, null);
	}
	
	private void InitGroundFeedback(GameObject go)
	{
		_localGroundTargetMoveFeedback = go.GetComponent<SimpleFx>();
		_localGroundTargetMoveFeedback.DefaultState = false;
		
		InitGroundFeedbackPool(_localGroundTargetMoveFeedback.gameObject);
	}
	
	private void DeactivateProjectile(GameObject go)
	{
		_projectilesPool.ObjectBackToPool(go);
	}
	
	// Update ==================================================================
	
	private void Start()
	{
		// Start builds the pools' hooks and the feedback objects before ExtraStart, then the
		// long-press feedback and the scene-exit hooks; _bStarted is set last.
		_activeHitLocationFeedbacks = new Dictionary<PowerProjectileParabolic,GameObject>();
		_magazine.Start();
		_explosionPool.onInstanceCreated += InitExplosionPool;
		
		// on init la texture du ground feedback
		Decal localDecal = Instantiate (_hitLocationFeedbackPool.prefab).GetComponent<Decal>();
		// Builds a parabolic-arrow decal controller for a new decal instance, registers it and
		// gives it the hit-location pool.
		AbstractDecalController arrowDecal = new DecalControllerParabolicArrow(InGameScene.Instance, localDecal.gameObject);
		arrowDecal.Register();
		arrowDecal.characterSize = 0.4f;
		((DecalControllerParabolicArrow)arrowDecal).Init(_hitLocationFeedbackPool);
		
		// The pool displays one decal as its pooled object, which stays hidden until aiming or a
		// shot shows it.
		_hitLocationFeedbackPool.DisplayFromPool();
		_hitLocationFeedbackPool.pooled.SetActive(false);
		InitGroundFeedback(Instantiate(_groundTargetMoveFeedbackPrefab).gameObject);
		// The ground marker starts hidden; InputMove shows it.
		StopMovingFeedback();
		_localNoVisibility = Instantiate(_noVisibility) as GameObject;
		_localNoVisibility.SetActive(false);
		// The aiming arc is a Parabol2D on a new object and stays hidden until aiming;
		// DisplayHitLocationFeedback clones it for each shot.
		_localArrow = new GameObject("Arrow").AddComponent<Parabol2D>();
		_localArrow.gameObject.SetActive(false);
		
		// on initialise le power feedback
		ExtraStart();

		// Visual feedback for long press (locking target)
		_localLongPressLoadingFeedback = Instantiate(_longPressFeedbackPrefab) as GameObject;
		_localLongPressLoadingFeedback.SetActive(false);
		_localLongPressLoadingFeedback.GetComponentInChildren<MLadybugFX>(true).isMove = false;
		
		// on fait en sorte d'être appelé lorsque l'on se casse car on doit flusher les light
		var inGameScene = InGameScene.Instance;
		InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
		InGameScene.StartExitInGameSceneEvent += NapalmRescueExplainationController.DestroyInstance;
		_registeredOnExitSceneExtra = true; // because OnDestroy can be called less times than Awake (ie. OnDestroy is not called for weapons not instanciated)
		
		_upgradedSizeExplosionFxPool.RandomUse = false;
		_bStarted = true;
	}
	
	private void Update()
	{
		_magazine.Update();
		if (_loading)
		{
			// Worked example: with a delay of 0.5 and 0.2-second frames, the hold time goes 0.2,
			// 0.4, 0.6, so loading ends on the third frame.
			_loadingTime += Time.deltaTime;
			if (_loadingTime >= _longpressLoadingDelay)
			{
				// FinishLoading clears _loading, so this block runs once per press.
				FinishLoading();
				_loaded = true;
				if (longPressLoaded != null)
					longPressLoaded();
			}
		}
	}
	
	private void OnDrawGizmosSelected()
	{
	}

	// call by event =========================================================
	
	private void OnStartExitScene()
	{
		ClearFx();
	}
	
	/// <summary>
	/// Explosion sizes the blast from _damage.effectRadius, and InitExplosion takes its fx from
	/// _explosionFxPool, so both follow the upgrade from the next blast on.
	/// </summary>
	protected void UpgradeExplosionSize()
	{
		_damage.effectRadius = _upgradedExplosionDetectionRadius;
		_explosionDetectionRadius = _upgradedExplosionDetectionRadius;
		_explosionFxPool = _upgradedSizeExplosionFxPool;
	}
	
	private void UpgradeLoadingDelay()
	{
	}

	public override void EnableInput(bool enable)
	{
		// A repeated call with the same value does nothing, which keeps the subscriptions from
		// doubling.
		if (enable == _inputsEnabled)
			return;
		
		_inputsEnabled = enable;
		// Handlers leave the previous controller before the current one is fetched, so a replaced
		// controller keeps no subscriptions.
		if (_inputController != null)
		{
			_inputController.weaponSimpleLongPressEvents.begin -= InputBegin;
			_inputController.weaponSimpleLongPressEvents.move -= InputMove;
			_inputController.weaponSimpleLongPressEvents.end -= InputShoot;
			_inputController.weaponSimpleLongPressEvents.cancel -= InputCancel;
		}
		_inputController = InGameScene.Instance.InGameInputControllerInstance;
		if (enable)
		{
			_inputController.weaponSimpleLongPressEvents.begin += InputBegin;
			_inputController.weaponSimpleLongPressEvents.move += InputMove;
			_inputController.weaponSimpleLongPressEvents.end += InputShoot;
			_inputController.weaponSimpleLongPressEvents.cancel += InputCancel;
		}

		// After Start, disabling cancels any aim in progress and drops the two-finger cancel;
		// enabling re-adds it, removing it first so it is held only once.
		if (_bStarted)
		{
			if (!enable)
			{
				InputManager.Instance.input2Does1Action -= InputCancel;
				Cancel();
			}
			else
			{
				InputManager.Instance.input2Does1Action -= InputCancel;
				InputManager.Instance.input2Does1Action += InputCancel;
			}
		}
		else
		{
			// Before Start, only the global input state changes. AbstractWeapon's Awake can reach
			// this branch when the scene is already ready.
			if (!enable)
				InputManager.Instance.inputState.MoveToState(InputState.DSAINPUT);
			else
				InputManager.Instance.inputState.MoveToState(InputState.GAMEINPUT);
		}
	}

	private void InputCancel()
	{
		Cancel();
	}

	/// <summary>
	/// The press starts loading under the finger; the throw is ready after _longpressLoadingDelay.
	/// </summary>
	private float InputBegin()
	{
		_loading = true;
		_loadingTime = 0f;
		_visibility = false;
		LoadingFeedbackFX(InGameCursor.Instance.GroundPosition);
		return _longpressLoadingDelay;
	}

	private void FinishLoading()
	{
		_loading = false; 
		
		// From now on, a second finger no longer cancels this throw.
		InputManager.Instance.input2Does1Action -= InputCancel;
	}
	
	/// <summary>
	/// On release a loaded throw aimed at the ground fires if a shell is ready; without one the
	/// no-ammo feedback shows.
	/// </summary>
	private void InputShoot()
	{
		// A release before loading ends, or after a move that missed the ground, cancels instead
		// of firing.
		if (!_loaded || !_visibility)
		{
			Cancel();
			return;
		}
		bool hasShell = _magazine.IsCurrentShellLoaded();
		if (hasShell)
		{
			// Shoot fires the main shell, and ExtraShoot lets subclasses add more from the same
			// start and aim; then the magazine's Reload is called.
			Shoot(transform.position, _aim);
			ExtraShoot(transform.position, _aim);
			_magazine.Reload();
		}
		else
		{
			DisplayNoAmmoFeedback(_aim);
			_hitLocationFeedbackPool.pooled.SetActive(false);
		}
		StopAiming();
		if (longPressShoot != null)
			longPressShoot(hasShell);
	}

	/// <summary>
	/// Once loaded, the aim follows the ground under the finger.
	/// </summary>
	private void InputMove()
	{
		// Visibility is updated on every move, even while loading, so a release right after an
		// off-ground move is cancelled.
		_visibility = InGameCursor.Instance.HasHitGround;
		if (!_loaded || !_visibility)
			return;
		_aim = InGameCursor.Instance.GroundPosition;
		Move(transform.position, _aim, InGameCursor.Instance.RaycastedHittable);
		MoveArrow(transform.position, _aim, null);
		_localGroundTargetMoveFeedback.transform.position = _aim;
		StartMovingFeedback();
	}

	/// <summary>
	/// Resets the press state and hides the loading and ground feedback, but leaves the
	/// hit-location decal; Cancel hides that too.
	/// </summary>
	private void StopAiming()
	{
		_loading = false;
		_loaded = false;
		StopLoadingFeedbackFX();
		StopMovingFeedback();
		// The arc is rebuilt with zero length and hidden.
		MoveArrow(_aim, _aim, null, false);
	}

	private void Move(Vector3 start, Vector3 aimPosition, Hittable target)
	{
		// Shows the pooled hit-location decal at the aim.
		_hitLocationFeedbackPool.pooled.GetComponent<Decal>().gameObject.SetActive(true);
		_hitLocationFeedbackPool.pooled.GetComponent<Decal>().position = aimPosition;
	}
	
	private void Cancel()
	{
		StopAiming();
		_hitLocationFeedbackPool.pooled.SetActive(false);
		if (longPressCanceled != null)
			longPressCanceled();
	}

	/// <summary>
	/// Fires one projectile from start to aim.
	/// </summary>
	protected void Shoot(Vector3 start, Vector3 aim)
	{
		PowerProjectileParabolic projectile = _projectilesPool.ObjectFromPool().GetComponent<PowerProjectileParabolic>();
		// _controlPointAltitude becomes the projectile's argsControl[0], which raises the arc's
		// midpoint by that amount.
		projectile.Init(_projectileFlyingTime, start, aim, _controlPointAltitude);
		projectile.StartFx(null, ProjectileHasHit);
		// The decal is registered under this projectile, so the hit and ClearFx can remove it.
		DisplayHitLocationFeedback(aim, start, projectile);

		SimpleFx shotFx = _shotFxPool.ObjectFromPool().GetComponent<SimpleFx>();
		shotFx.transform.position = start;
		// The shot fx returns to its pool when it ends.
		shotFx.Init(0f, ShotFxHasEnded);
	}

	/// <summary>
	/// Removes the hit-location feedbacks, the loading and moving fx and the projectiles in flight.
	/// </summary>
	private void ClearFx()
	{
		StopLoadingFeedbackFX();
		StopMovingFeedback();
		// The keys are copied first because HideHitLocationFeedback removes entries, and changing
		// a dictionary while enumerating it throws.
		foreach (PowerProjectileParabolic projectile in new List<PowerProjectileParabolic>(_activeHitLocationFeedbacks.Keys))
		{
			HideHitLocationFeedback(projectile);
			DeactivateProjectile(projectile.gameObject);
		}
	}

	// callbacks ===============================================================

	private void ProjectileHasHit(GameObject go)
	{
		// The explosion uses the destination given to Init, not the curve's end, which the wider
		// shot lowers.
		Vector3 destination = go.GetComponent<PowerProjectileParabolic>().GeometricDestination();
		HideHitLocationFeedback(go.GetComponent<PowerProjectileParabolic>());
		Explosion(destination);
		// on sauvegarde la position pour findHittableInCone ...
		InGameScene.Instance.FXManagerInstance.fakeMap.lastExplosionPosition = destination;
		InGameScene.Instance.FXManagerInstance.fakeMap.lastExplosionTimestamp = Time.time;
		if (longPressHit != null)
			longPressHit();
	}
	
	private void Explosion(Vector3 position)
	{
		// emit exploding fx
	    Vector3 scale = _damage.effectRadius * 2.0f * Vector3.one;
		// The scale is built from the effect-radius diameter. localScale comes to 4 * effectRadius
		// / 75, so for example radius 75 gives 4.
		// a new blast: what the last one hit may be hit again
		rejectedHittables.Clear();
		GameObject fx = _explosionPool.ObjectFromPool ();
		fx.transform.position = position;
	    fx.transform.localScale = scale * 2.0f / 75.0f;
		InitExplosion(fx);
		ExtraExplosion(position);
	}
	
	private void ExplosionDetectionDone(TriggersAreaDetection sender)
	{
		// The explosion object returns to its pool once its detection reports done.
		_explosionPool.ObjectBackToPool(sender.gameObject);
	}
	
	// extra overridable calback ===============================================

	protected virtual void ExtraStart()
	{
	}

	protected virtual void ExtraExplosion(Vector3 position)
	{
	}
	
	protected virtual void ExtraHitInExplosion(Hittable h)
	{
	}
	
	protected virtual void ExtraShoot(Vector3 startPos, Vector3 destPos)
	{
	}

	// Fx =====================================================================

	private void StopLoadingFeedbackFX()
	{
		if (!_localLongPressLoadingFeedback.activeSelf)
			return;
		
		_localLongPressLoadingFeedback.SetActive(false);
	}
	
	private void LoadingFeedbackFX(Vector3 vPos)
	{
		_localLongPressLoadingFeedback.SetActive(true);

		_localLongPressLoadingFeedback.transform.position = vPos;
		
		// Visual feedback
		_localLongPressLoadingFeedback.GetComponentInChildren<MLadybugFX>().Feedback();
	}
	
	private void DisplayNoAmmoFeedback(Vector3 position)
	{
		if (!_localNoVisibility.activeSelf)
		{
			_localNoVisibility.SetActive(true);
			_localNoVisibility.transform.position = transform.position;
		}
		
		_localNoVisibility.transform.localScale = position;
		_localNoVisibility.transform.rotation = gameObject.transform.rotation;
	}
	
	/// <summary>
	/// Builds the decal's arc through the same raised midpoint as the projectile's, using a
	/// separate copy of the arc function for each shot.
	/// </summary>
	private void DisplayHitLocationFeedback(Vector3 aimPosition, Vector3 start, PowerProjectileParabolic proj)
	{
		float altitude = _controlPointAltitude;
		Vector3 middle = (aimPosition + start) / 2.0f;
		middle.y += altitude;

		// I copy the _localArrow (I need two instances of it)
		var func = GameObject.Instantiate(_localArrow) as Abstract2DFunction;
		Vector3[] middles = { start, middle, aimPosition };
		Vector3[] sources = new Vector3[3], destinations = new Vector3[3];
		sources.Set(middles, -1);
		destinations.Set(middles, 1);
		func.Init(sources, middles, destinations);
		
		_hitLocationFeedbackPool.pooled.SetActive(true);
		Decal decal = _hitLocationFeedbackPool.pooled.GetComponent<Decal>();
		
		decal.position = aimPosition;
		// The controller gets the curve, the flight time as arrowSpeed and the altitude as its
		// target height before its Init call.
		DecalControllerParabolicArrow controller = ((DecalControllerParabolicArrow)decal.controller);
		controller.SetFunction(func);
		controller.arrowSpeed = _projectileFlyingTime;
		controller.targetHeight = altitude;
		
		var sqrMagnitude = (aimPosition - start).sqrMagnitude;
		
		// initialize the decal => lauches the arrow
		controller.Init(_hitLocationFeedbackPool);
		
		// A property block sets this renderer's texture tiling without changing the shared
		// material.
		MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
		decal.renderer.GetPropertyBlock(materialPropertyBlock);
		materialPropertyBlock.SetVector("_MainTex_ST", new Vector4(sqrMagnitude / (aimPosition - start).sqrMagnitude, 1, 0, 0));
		decal.renderer.SetPropertyBlock(materialPropertyBlock);
		
		// keep track of the feedback shown for this projectile
		_activeHitLocationFeedbacks[proj] = decal.gameObject;
	}
	
	private void HideHitLocationFeedback(PowerProjectileParabolic proj)
	{
		// The lookup throws for a projectile with no entry; each shot adds one entry, and each hit
		// or ClearFx removes it.
		var localDecalGO = _activeHitLocationFeedbacks[proj];
		_activeHitLocationFeedbacks.Remove(proj);
		
		Decal decal = localDecalGO.GetComponent<Decal>();
		decal.gameObject.SetActive(false);

		_hitLocationFeedbackPool.ObjectBackToPool(localDecalGO);
	}
	
	private void StartMovingFeedback()
	{
		_localGroundTargetMoveFeedback.gameObject.SetActive(true);
	}
	
	private void StopMovingFeedback()
	{
		_localGroundTargetMoveFeedback.gameObject.SetActive(false);
	}
	
	private void MoveArrow(Vector3 vFrom, Vector3 aimedPoint, Transform target)
	{
		MoveArrow(vFrom, aimedPoint, target, true);
	}
	
	/// <summary>
	/// The arrow follows the throw's curve: from vFrom over the raised midpoint to aimedPoint.
	/// </summary>
	private void MoveArrow(Vector3 vFrom, Vector3 aimedPoint, Transform target, bool setActive)
	{
		// With setActive false the arc is hidden, but its points are still updated.
		_localArrow.gameObject.SetActive(setActive);
		Vector3 middle = (vFrom + aimedPoint) / 2.0f;
		middle.y += _controlPointAltitude;
		Vector3[] middles = { vFrom, middle, aimedPoint };
		_localArrow.Init(middles, middles, middles);
	}

	private void ShotFxHasEnded(GameObject fx)
	{
		_shotFxPool.ObjectBackToPool(fx);
	}
	
	private static void InitShotFx(GameObject fx)
	{
	}
	
	private static void InitExplosionFx(GameObject fx)
	{
	}
	
	private void HitLocationFeedbackHasEnded(GameObject gObject)
	{
	}
	
	private void ExplosionFxHasEnded(GameObject fx)
	{
	}
	
	private static void InitHitLocationFeedback(GameObject fx)
	{
	}
	
	private static void InitLoadingFeedback(GameObject fx)
	{
	}
}
