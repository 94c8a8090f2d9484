/*
 * A slide-zone machine gun whose damage comes from an area detection that follows the aimed point,
 * not from where the bullets land. ExtraUpdate creates that detection on first use and moves it to
 * the target every frame. ProcessShooting calls the magazine's Reload and, when the damage has a
 * visual, fires a pooled bullet from the shooting point. Each bullet hit damages whatever the
 * detection holds at that moment; explosive bullets also add an fx and the explosion damage.
 * ExtraPowerEnd destroys the detection, so the next power creates a new one.
 */
using UnityEngine;

public class WeaponMachineGun : WeaponSlideZone
{
	[SerializeField]
	private	int						_upgradedMagazineCapacity;
	
	[SerializeField]
	private DamageProperties			_upgradeExplosiveDamage;
	
	private bool						_explosive;
	
	[SerializeField]
	private	float						_upgradedCooldownBetweenTwoShells;
	
	[SerializeField]
	private Pool						_bulletPool;
	[SerializeField]
	private Pool						_piercingBulletPool;
	
	private bool						_piercing;	

	[SerializeField]
	private float						_bulletSpeed;

	[SerializeField]
	private Pool _groundHitPool;
	[SerializeField]
	private Pool _explosiveAdditionalFxPool;

	[SerializeField]
	private SimpleFx					_AcceleratedSoundFx;

	[SerializeField]
	private GameObject	_detectionPrefab;

	private TriggersAreaDetection _localDetection;

	// initialization ==========================================================

	protected override void ExtraStart()
	{
		_bulletPool.onInstanceCreated += InitBullet;
	}

	private void InitBullet(GameObject go)
	{
		// Runs once for each bullet the pool creates, so each bullet gets its speed and its hit
		// handlers a single time.
		AbstractProjectileFx bullet = go.GetComponent<AbstractProjectileFx>();
		bullet.InitRelativeToEyeIMG();

		bullet.circularPropulsionData.speed = _bulletSpeed;
		bullet.fXHitEvent += BulletHasHitHelper;
		
		// Ground fx handling
		bullet.fXHitEvent += (proj) => {
			GameObject fx = _groundHitPool.ObjectFromPool();
			// Each hit places a pooled ground-hit projector on the eye's skinned object, at the
			// bullet's transform.
			fx.GetComponent<AbstractSkinnedTextureProjector>().InitWithTarget(
				Eye.instance.skinnedObject, proj.transform, null);
			};
		
		// Explosive fx handling
		bullet.fXHitEvent += (proj) => {
			// _explosive is read at hit time, so bullets created before the upgrade also get the
			// fx.
			if (_explosive)
			{
				GameObject fx = _explosiveAdditionalFxPool.ObjectFromPool();
				fx.transform.position = proj.transform.position;
				fx.transform.rotation = proj.transform.rotation;
			}
			};
	}

	// overrides ProcessShooting ===============================================

	protected override void ProcessShooting(Vector3 target)
	{
		_magazine.Reload();
		if (_damage.hasVisual)
		{
			Vector3 start = _shootingPoint.position;
			AbstractProjectileFx localBullet = _bulletPool.ObjectFromPool().GetComponent<AbstractProjectileFx>();

			// determine which map to use wrt. upgrades
			AbstractProjectileFx.MapContainerIdsEnum mapId = AbstractProjectileFx.MapContainerIdsEnum.DEFAULT;
			if(localBullet.GetComponentInChildren<PowerProjectileDirectionnal>() != null)
			{
				mapId = AbstractProjectileFx.MapContainerIdsEnum.LARGE_STANDARD;
			}
			localBullet.InitAltCombinated(start, target, mapId); 	
		}
	}

	private void DetectionDone(TriggersAreaDetection sender)
	{
	}
	
	private void GroundHitFxHasEnded(GameObject fx)
	{
	}
	
	private void ExplosiveAdditionalFxHasEnded(GameObject fx)
	{		
	}
	
	// overrides ExtraUpdate ===================================================

	/// <summary>
	/// The detection follows the aimed point; the bullets damage what it holds.
	/// </summary>
	protected override void ExtraUpdate(Vector3 target)
	{
		// Unity's null test is also true once ExtraPowerEnd has destroyed the old detection, so a
		// new one is made here.
		if (_localDetection == null)
		{
			_localDetection = ((GameObject)Instantiate(_detectionPrefab)).GetComponent<TriggersAreaDetection>();
			_localDetection.StartTrigger();
		}
		_localDetection.transform.position = target;
	}

	// overrides ExtraLoadingOver ==============================================
	
	protected override void ExtraLoadingOver()
	{
		((SimpleFx)Instantiate(_AcceleratedSoundFx)).StartFx(SoundFxHasEnded);
	}

	// overrides ExtraPowerEnd =================================================

	protected override void ExtraPowerEnd()
	{
		Destroy(_localDetection.gameObject);
	}
	
	private void BulletHasHitHelper(GameObject bullet)
	{
		// Damage applies to what the detection holds when the bullet hits: three enemies in the
		// zone each take _damage, and take the explosion damage as well once bullets are
		// explosive.
		foreach (Hittable hittable in _localDetection.Detect())
		{
			hittable.Hit(_damage);
			if (_explosive)
			{
				hittable.Hit(_explosionDamage);
			}
		}
	}

	private void GroundFXHandling(Vector3 position)
	{
	}

	private void ExplosiveFxHandling(Vector3 position)
	{
	}
	
	private void SoundFxHasEnded(GameObject fx)
	{
		Destroy(fx);
	}
	
	// events callbacks ========================================================

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_MACHINEGUN;
		}
	}

	public override void Upgrade(EUpgradeType eUpgrade)
	{
		base.Upgrade(eUpgrade);
		
		switch (eUpgrade) 
		{
		case EUpgradeType.E_AMMO_IMPROVED:

			_magazine.magazineProperties.maxShells = _upgradedMagazineCapacity;

			break;
			
		case EUpgradeType.E_EXPLOSIVE_BULLETS:

			// Turns on both the extra hit fx and the extra explosion damage.
			_explosive = true;

			_explosionDamage = _upgradeExplosiveDamage;
			
			break;
		case EUpgradeType.E_RELOAD_TIME_REDUCED:

			// For this weapon, the reload time is the cooldown between two shells.
			_magazine.ReloadTime = _upgradedCooldownBetweenTwoShells;
			break;
			
		case EUpgradeType.E_PIERCING_BULLETS:
			_piercing = true;
			break;
		}
	}
}
