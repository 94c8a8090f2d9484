using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The flamethrower fires from a slide gesture. Its flame length comes from particle lifetime, and
/// the slow-burn upgrade reuses the zone-effect values for napalm.
/// </summary>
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
	private bool _shouldStartAFire;
	private List<FireEffect> _activeFires;
	
	private bool _registeredOnExitSceneExtraExtra;

	// initialization ==========================================================

	private void InitNapalmDetectionPool(GameObject go)
	{
		// Shares the weapon's rejected list, so anything the weapon rejects is rejected by the
		// napalm detection too.
		TriggersAreaDetection localDetection = go.GetComponent<TriggersAreaDetection>();
		localDetection.rejectedHittables = rejectedHittables;
		localDetection.shouldMovePower = false;
	}
	
	// overrides ExtraExtraOnDestroy ===========================================

	protected override void ExtraExtraOnDestroy()
	{
	}

	// overrides ExtraStart ====================================================

	protected override void ExtraStart()
	{
	}
	
	private void OnStartExitScene()
	{
	}

	private void SetDistance(float flameDistance)
	{
		ParticleSystem mainFlames = _mainFlames;
		ParticleSystem blueFlames = _blueFlames;
		
		// lifetime = distance / (base speed * multiplier). For example, distance 6, speed 3 and
		// multiplier 2 give 1 s. A zero speed or multiplier makes it infinite.
		float lifetime = flameDistance/(_baseMainFlameSpeed * _flameSpeedMultiplier);
		mainFlames.startLifetime = lifetime;
		blueFlames.startLifetime = lifetime;
	}

	// overrides ExtraUpdate ===================================================

	protected override void ExtraUpdate(Vector3 target)
	{
	}

	// overrides ExtraPowerEnd =================================================

	protected override void ExtraPowerEnd()
	{
		Destroy(_localFlameFx);
	}

	// overrides ExtraLoadingOver ==============================================
	
	protected override void ExtraLoadingOver()
	{
	}
	
	// overrides ProcessShooting ===============================================

	protected override void ProcessShooting(Vector3 target)
	{
		// Only the first call starts the power. Later calls are ignored while _shooting stays
		// true.
		if (_shooting)
			return;
		
		_shooting = true;
		
		StartPower();
	}
	
	// local methods ===========================================================
	
	private void StartPower()
	{	
	}

	private void Damage(TriggersAreaDetection detector, Hittable hitted)
	{
	}

	private void StartAFire(ConeDetection detector)
	{
	}

	private void NapalmTick(FireEffect fx)
	{
	}
	
	private void NapalmDetectionDone(TriggersAreaDetection sender)
	{
	}

	private void NapalmFxHasEnded(GameObject sender)
	{
	}

	private void ConeDetectionHasEnded(ConeDetection detector)
	{
	}

	// callbacks ===============================================================
	
	private void OnPause()
	{
	}

	private void OnResume()
	{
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
			
			// Doubles on every application, for example 4, then 8, then 16.
			_nbDetector *= 2;
			
			break;
			
		case EUpgradeType.E_RELOAD_TIME_REDUCED:

			_magazine.ReloadTime = _upgradedReloadTime;
			break;
			
		case EUpgradeType.E_AMMO_IMPROVED:

			// Min, max and base speed are copied from the current range, so only the other fields
			// of _upgradedRange differ from the current settings.
			_upgradedRange.minRange = _range.minRange;
			_upgradedRange.maxRange = _range.maxRange;
			_upgradedRange.baseSpeed = _range.baseSpeed;
			
			_range = _upgradedRange;
			break;
			
		case EUpgradeType.E_SLOW_BURN:

			// Slow burn takes its napalm settings from the base zone-effect fields as they are at
			// upgrade time.
			_napalmDamage = _damage;
			_napalmRadius = _zoneEffectRadius;
			_napalmDuration = _zoneEffectDuration;
			_napalmTickInterval = _zoneEffectTickDuration;
			break;
		}
	}
}
