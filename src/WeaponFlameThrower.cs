/*
 * A slide-zone weapon that shoots a flame and, with the fire starter upgrade, leaves a burning
 * patch where the flame hit. The first ProcessShooting of a power calls StartPower, which lights
 * the flame fx and starts a pooled detection whose child areas fire one after another. Anything
 * hit is damaged at once, and the last hit position is kept. When the detection is done, a fire
 * may start at that position, with its own area detection ticking damage until the fire fx ends.
 * While shooting, ExtraUpdate keeps the flame aimed and long enough to reach the target;
 * ExtraPowerEnd removes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponFlameThrower : WeaponSlideZone
{
	// serialized data =========================================================

	[SerializeField]
	private GameObject _flameFxPrefab;
	
	private GameObject _localFlameFx;
	
	private ParticleSystem _mainFlames;
	private ParticleSystem _blueFlames;

	[SerializeField]
	private float _flameSpeedMultiplier;
	[SerializeField]
	private float _flameAdditionalLength;
	
	[SerializeField]
	private GameObject _powerAreaDetectionPrefab;
	/// <summary>
	/// Created in ExtraStart with AddComponent and serves instances of _powerAreaDetectionPrefab.
	/// </summary>
	private Pool _coneDetectionPool;
	
	// exclusitve npower ------
	[SerializeField]
	private int _nbDetector;
	[SerializeField]
	private float _upgradedReloadTime;
	[SerializeField]
	private int _upgradedMagazineCapacity;
	
	[SerializeField]
	private RangeProperties _upgradedRange;
	
	[SerializeField]
	private DamageProperties _napalmDamage;
	[SerializeField]
	private float _napalmRadius;
	[SerializeField]
	private float _napalmDuration;
	[SerializeField]
	private float _napalmTickInterval;
	
	[SerializeField]
	private Pool _napalmPool;
	[SerializeField]
	private Pool _napalmDetectionPool;

	[SerializeField]
	private float _zoneEffectRadius;
	[SerializeField]
	private float _zoneEffectDuration;
	[SerializeField]
	private float _zoneEffectTickDuration;
	// ------------------------

	// private data ============================================================
	
	private float _baseMainFlameLifetime;
	private float _baseMainFlameSpeed;
	private float _baseMainFlameDistance;
	
	private float _baseBlueFlameSize;
	private float _baseBlueFlameSpeed;
	
	private bool _shooting;
	private bool _fireStarter;
	/// <summary>
	/// Set by any hit during the current flame's detection and cleared when that detection ends, so
	/// one flame starts at most one fire.
	/// </summary>
	private bool _shouldStartAFire;
	/// <summary>
	/// Fires still burning. NapalmFxHasEnded removes each one as it ends, and OnStartExitScene
	/// destroys whatever is left.
	/// </summary>
	private List<FireEffect> _activeFires;
	
	/// <summary>
	/// Tracks the OnExitScene subscription, so ExtraExtraOnDestroy removes it only when it was
	/// made.
	/// </summary>
	private bool _registeredOnExitSceneExtraExtra;

	/// <summary>
	/// Where the flame last hit something; a fire starts there.
	/// </summary>
	private Vector3 _firePosition;

	// initialization ==========================================================

	private void InitNapalmDetectionPool(GameObject go)
	{
		TriggersAreaDetection localDetection = go.GetComponent<TriggersAreaDetection>();
		// Each pooled fire detection shares the weapon's rejected list.
		localDetection.rejectedHittables = rejectedHittables;
		localDetection.shouldMovePower = false;
	}
	
	// overrides ExtraExtraOnDestroy ===========================================

	protected override void ExtraExtraOnDestroy()
	{
		InGameScene.PauseEvent -= OnPause;
		InGameScene.ResumeEvent -= OnResume;
		if (_registeredOnExitSceneExtraExtra)
		{
			OnExitScene -= OnStartExitScene;
		}
	}

	// overrides ExtraStart ====================================================

	/// <summary>
	/// Each flame gets its cone detection from a pool of _powerAreaDetectionPrefab.
	/// </summary>
	protected override void ExtraStart()
	{
		_coneDetectionPool = gameObject.AddComponent<Pool>();
		_coneDetectionPool.prefab = _powerAreaDetectionPrefab;
		_activeFires = new List<FireEffect>();
		// onInstanceCreated runs once for each detection the pool creates, so every fire detection
		// gets this setup once.
		_napalmDetectionPool.onInstanceCreated += InitNapalmDetectionPool;
		InGameScene.PauseEvent += OnPause;
		InGameScene.ResumeEvent += OnResume;
		OnExitScene += OnStartExitScene;
		_registeredOnExitSceneExtraExtra = true;
	}
	
	private void OnStartExitScene()
	{
		Destroy(_localFlameFx);
		foreach (FireEffect fire in _activeFires)
		{
			Destroy(fire.gameObject);
		}
		_activeFires.Clear();
	}

	private void SetDistance(float flameDistance)
	{
		// Lifetime is distance over effective speed; for example, distance 8 with base speed 4 and
		// multiplier 2 gives 1 second. This is only called while shooting, after StartPower has
		// read the base speed.
		float lifetime = flameDistance/(_baseMainFlameSpeed * _flameSpeedMultiplier);
		_mainFlames.startLifetime = lifetime;
		_blueFlames.startLifetime = lifetime;
	}

	// overrides ExtraUpdate ===================================================

	/// <summary>
	/// The shooting point turns to the target, and a burning flame reaches it.
	/// </summary>
	protected override void ExtraUpdate(Vector3 target)
	{
		// The shooting point turns every frame, shooting or not, so StartPower lights the flame
		// already facing the target.
		_shootingPoint.LookAt(target);
		if (_shooting)
		{
			_localFlameFx.transform.rotation = _shootingPoint.rotation;
			SetDistance(Vector3.Distance(_shootingPoint.position, target) + _flameAdditionalLength);
		}
	}

	// overrides ExtraPowerEnd =================================================

	protected override void ExtraPowerEnd()
	{
		// Clearing _shooting lets the next ProcessShooting start a new power.
		Destroy(_localFlameFx);
		_shooting = false;
	}

	// overrides ExtraLoadingOver ==============================================
	
	protected override void ExtraLoadingOver()
	{
	}
	
	// overrides ProcessShooting ===============================================

	protected override void ProcessShooting(Vector3 target)
	{
		// Only the first call starts the power. Later calls are ignored until the power ends.
		if (_shooting)
			return;
		
		_shooting = true;
		
		StartPower();
	}
	
	// local methods ===========================================================
	
	/// <summary>
	/// Lights the flame at the shooting point and sends its cone detection the same way; the cone's
	/// detectors start one after the other over the flame's lifetime.
	/// </summary>
	private void StartPower()
	{	
		_localFlameFx = (GameObject)Instantiate(_flameFxPrefab, _shootingPoint.position, _shootingPoint.rotation);
		ParticleSystem[] flames = _localFlameFx.GetComponentsInChildren<ParticleSystem>();
		// The first particle system found becomes the main flame and the last becomes the blue
		// one; with a single system, it serves as both.
		_mainFlames = flames[0];
		_blueFlames = flames[flames.Length - 1];
		// Base values are read from the fresh fx before SetDistance changes its lifetime.
		_baseMainFlameLifetime = _mainFlames.startLifetime;
		_baseMainFlameSpeed = _mainFlames.startSpeed;
		
		ConeDetection cone = _coneDetectionPool.ObjectFromPool().GetComponent<ConeDetection>();
		cone.transform.position = _shootingPoint.position;
		cone.transform.rotation = _shootingPoint.rotation;
		cone.hittableHasBeenHitEvent += Damage;
		cone.hasFinishDetectionEvent += ConeDetectionHasEnded;
		// Each child area starts one interval after the previous one; for example, a base lifetime
		// of 1.2 with 4 detectors gives 0.3 seconds.
		cone.StartDetection(_baseMainFlameLifetime / _nbDetector);
	}

	private void Damage(TriggersAreaDetection detector, Hittable hitted)
	{
		hitted.Hit(_damage);
		// Later hits overwrite the position, so the fire starts at the last thing hit.
		_firePosition = hitted.transform.position;
		_shouldStartAFire = true;
	}

	/// <summary>
	/// With the fire starter, a burning area stays where the flame hit, hurting what is in it every tick.
	/// </summary>
	private void StartAFire(ConeDetection detector)
	{
		if (!_fireStarter)
		{
			return;
		}
		TriggersAreaDetection detection = _napalmDetectionPool.ObjectFromPool().GetComponent<TriggersAreaDetection>();
		detection.transform.position = _firePosition;
		detection.transform.localScale = new Vector3(1f, _napalmRadius, _napalmRadius);
		FireEffect fire = _napalmPool.ObjectFromPool().GetComponent<FireEffect>();
		fire.transform.position = _firePosition;
		// Linking the detection to the fire lets NapalmTick and NapalmFxHasEnded reach the
		// detection through the fx.
		fire.detection = detection;
		_activeFires.Add(fire);
		// The detection gets the napalm damage and hands this fire to NapalmTick at the tick
		// interval.
		detection.StartDetection(_napalmDamage, NapalmTick, fire, _napalmTickInterval);
		detection.detectionDoneEvent += NapalmDetectionDone;
		fire.Init(_napalmDuration, NapalmFxHasEnded);
	}

	private void NapalmTick(FireEffect fx)
	{
		// Turning the trigger off and on again restarts the detection on each tick.
		fx.detection.EnableTrigger(false);
		fx.detection.EnableTrigger(true);
	}
	
	private void NapalmDetectionDone(TriggersAreaDetection sender)
	{
		GameObject.Destroy(sender.gameObject);
	}

	/// <summary>
	/// The burnt-out fire stops its detection, which then goes away, and goes back to its pool.
	/// </summary>
	private void NapalmFxHasEnded(GameObject sender)
	{
		FireEffect fire = sender.GetComponent<FireEffect>();
		fire.detection.StopTrigger();
		_activeFires.Remove(fire);
		_napalmPool.ObjectBackToPool(sender);
	}

	private void ConeDetectionHasEnded(ConeDetection detector)
	{
		// The flag is cleared before StartAFire, so even without the fire starter a hit uses it
		// up.
		if (_shouldStartAFire)
		{
			_shouldStartAFire = false;
			StartAFire(detector);
		}
		Destroy(detector.gameObject);
	}

	// callbacks ===============================================================
	
	private void OnPause()
	{
		// The particle systems are paused or resumed only while a flame object exists.
		if (_localFlameFx != null)
		{
			_mainFlames.Pause();
			_blueFlames.Pause();
		}
	}

	private void OnResume()
	{
		if (_localFlameFx != null)
		{
			_mainFlames.Play();
			_blueFlames.Play();
		}
	}
	
	// events callbacks ========================================================

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_FLAMETHROWER;
		}
	}

	public override void Upgrade(EUpgradeType eUpgrade) 
	{
		base.Upgrade(eUpgrade);
		
		switch (eUpgrade)
		{
		case EUpgradeType.E_SHOT_DENSITY_IMPROVED:
			
			// Doubling halves the time between detection steps; 4 steps become 8.
			_nbDetector *= 2;
			
			break;
			
		case EUpgradeType.E_RELOAD_TIME_REDUCED:

			_magazine.ReloadTime = _upgradedReloadTime;
			break;
			
		case EUpgradeType.E_AMMO_IMPROVED:

			// The current min range, max range and base speed carry over, so only the upgraded
			// range's other fields take effect.
			_upgradedRange.minRange = _range.minRange;
			_upgradedRange.maxRange = _range.maxRange;
			_upgradedRange.baseSpeed = _range.baseSpeed;
			
			_range = _upgradedRange;
			break;
			
		case EUpgradeType.E_SLOW_BURN:

			// Fires then reuse the flame's damage, and take the zone settings for their radius,
			// duration and tick.
			_napalmDamage = _damage;
			_napalmRadius = _zoneEffectRadius;
			_napalmDuration = _zoneEffectDuration;
			_napalmTickInterval = _zoneEffectTickDuration;
			break;
			
		case EUpgradeType.E_FIRESTARTER:
			// Without this flag, StartAFire returns at once.
			_fireStarter = true;
			break;
		}
	}
}
