/*
 * A tap weapon whose MassDamage upgrade adds fragmentation. After a bullet reaches a Hittable, a
 * fragment bullet is fired from just below the hit point towards that target. Each bullet's box
 * detector, hooked through the bullet pool's firstInstanceCreated event, damages every Hittable it
 * detects with _fragmentationDamage. ExtraStart copies the weapon's damage range into the fragment
 * damage and wires the detector setup. Upgrade then switches to the piercing pool, fixes the
 * fragment damage and shell count and scales particle effects. LongRange widens the range and
 * flags new damage effects to be shown.
 */
using UnityEngine;

public class WeaponRifle : WeaponTapProjectile
{
	#region private structs
	
	[SerializeField]
	private int _upgradedDamage;
	
	[SerializeField]
	private Pool _upgradedDamageFxPool;
	
	[SerializeField]
	private RangeProperties _upgradedRange; 
	private bool _fragmentation;
	
	[SerializeField]
	private float _fragmentationDamageRatio;
	private DamageProperties _fragmentationDamage;

	[SerializeField]
	private float _fragmentationDetectionRadius;
	
	[SerializeField]
	private Pool _fragmentationPool;

	[SerializeField]
	private int _upgradedNumberOfShells;

	private bool _damageUpgraded;

	private void	ActivateFragmentationDetector(GameObject go)
	{
		TriggersAreaDetection td;
		BoxCollider bc;

		// Activate the detector
		td = go.GetComponent<TriggersAreaDetection>();
		if( td != null)
			td.signalDetectionState = TriggersAreaDetection.ESignalDetectionState.E_ACTIVE;
		// Resize the detector
		bc = go.GetComponent<BoxCollider>();
		if(bc != null)
		{
			// The box reaches forward from the bullet along local z: depth is twice the radius and
			// the centre sits one radius ahead, so a radius of 3 covers z from 0 to 6.
			bc.size = new Vector3(0.5f, 1f, _fragmentationDetectionRadius * 2f);
			bc.center = new Vector3(0f, 0.5f, _fragmentationDetectionRadius);
		}

		td.detectionDoneEvent += FragmentationDetectionDone;
	}
	#endregion

	#region AbstractWeapon virtual methods

	protected override void ExtraStart()
	{
		// Store the fragmentation damage
		_fragmentationDamage = new DamageProperties();
		// Fragments start with the weapon's own DamageMin/DamageMax; the MassDamage upgrade later
		// sets both to _upgradedDamage, fixing fragment damage to a single value.
		_fragmentationDamage.DamageMin = _damage.DamageMin;
		_fragmentationDamage.DamageMax = _damage.DamageMax;
		
		// init bullet poo
		_bulletPool.firstInstanceCreated += ActivateFragmentationDetector;
	}

	protected override void ExtraShoot(Vector3 start, Vector3 end, Hittable hittable)
	{
		// Nothing
	}
	
	protected override void ExtraBulletHasHit(GameObject sender, Transform target)
	{
		Hittable hittable;

		// A hit spawns a follow-up fragment only once MassDamage has set _fragmentation; the
		// fragment starts one unit below the bullet and aims one unit below the Hittable.
		if(_fragmentation)
		{
			hittable = target.GetComponent<Hittable>();
			if(hittable != null)
			{
				// Shoot a fragment
				ShootAFragment(sender.transform.position + Vector3.down, hittable.transform.position + Vector3.down, hittable);
			}
		}
	}

	/// <summary>
	/// Runs when a bullet's detector finishes; each detected object's parent Hittable takes
	/// fragment damage at that object's position, and objects without one are skipped by the null
	/// check in DamageHittableWithFragment.
	/// </summary>
	private void FragmentationDetectionDone(TriggersAreaDetection sender)
	{
		GameObject[] targets;
		

		// Shoot fragments on every target
		targets = sender.GetDetectedObjects();
		foreach(GameObject target in targets)
		{
			DamageHittableWithFragment(target.GetComponentInParent<Hittable>(), target.transform.position);
		}
	}

	private void ShootAFragment(Vector3 start, Vector3 end, Hittable hittable)
	{
		GameObject projectile;
		AuraComponent2D aura2D;
		
		// Fragments are drawn from the fragment pool and their arrival goes to FragmentHasHit, so a
		// fragment's hit does not start another fragment.
		projectile = _fragmentationPool.ObjectFromPool();
		projectile.transform.parent = transform;
		projectile.transform.position = start;
		projectile.transform.localScale = Vector3.one;
		aura2D = projectile.GetComponent<AuraComponent2D>();
		if( aura2D != null ) {
			aura2D.destination = hittable != null ? hittable.gameObject : null;
			aura2D.StartAnim( end );
			aura2D.PositionHasArrived += FragmentHasHit;
		}

		// Modify feedbacks according to properties and setup
		if (_piercing) {
			projectile.GetComponentInChildren<Hook>().UnhookOnFirstCollision = false;
		}

		// With no target the aura flies straight to the end point; otherwise BulletFollow tracks
		// the Hittable's cached transform.
		if(hittable == null)
		{
			// don't track anything if there is no target
			if( aura2D != null )
				aura2D.dynamicTrajectory = false;
			return;
		}

		// Bullet follow
		BulletFollow bulletFollow = projectile.GetComponent<BulletFollow>();
		bulletFollow.target = hittable.cachedTransform;
	}

	/// <summary>
	/// Resolves the struck object from the aura's destination and climbs to its parent Hittable
	/// before applying fragment damage (none without a destination or Hittable), then returns the
	/// fragment to its pool.
	/// </summary>
	private void FragmentHasHit(GameObject sender)
	{
		GameObject destination;
		Hittable hittable;
		
		destination = sender.GetComponent<AuraComponent2D>().destination;
		sender.GetComponent<AuraComponent2D>().PositionHasArrived -= FragmentHasHit;
		if(destination != null)
		{
			// Found the holder of this hittable component
			hittable = destination.GetComponentInParent<Hittable>();
			if(hittable != null)
			{
				// Damage this hittable with an fragment
				DamageHittableWithFragment(hittable, sender.transform.position);
			}
		}
		_fragmentationPool.ObjectBackToPool(sender);
	}

	private void DamageHittableWithFragment(Hittable target, Vector3 position)
	{
		if(target != null)
		{
			// Damage
			// Earn rewards
			target.TakeDamagesAndEarnRewards(_fragmentationDamage, position);
		}
	}

	#endregion

	#region public methods 

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_SIMPLERIFLE;
		}
	}

	public override void Upgrade(AbstractWeapon.EUpgradeType eUpgrade)
	{
		// The base upgrade runs first, then the weapon-specific changes below.
		base.Upgrade(eUpgrade);

		switch (eUpgrade)
		{
			case AbstractWeapon.EUpgradeType.E_FRAGMENTATION_BULLET:
					
				// The piercing pool needs its own detector hookup, because ExtraStart attached the
				// handler only to the original pool.
				_bulletPool = _piercingBulletPool;
				_bulletPool.firstInstanceCreated += ActivateFragmentationDetector;
					
				_fragmentationDamage.DamageMin = _upgradedDamage;
				_fragmentationDamage.DamageMax = _upgradedDamage;
				// Max and current shells are both set so the magazine is full at the new size
				// straight away.
				_magazine.magazineProperties.maxShells = _upgradedNumberOfShells;
				_magazine.magazineProperties.currentNbShells = _upgradedNumberOfShells;
				_fragmentation = true;
				_fragmentationPool.customPool.onInstanceCreated = ScaleUpParticles;
				// Repooling clears existing damage effects, so instances created afterwards go
				// through ScaleUpAndShowDamageFx.
				_upgradedDamageFxPool.Repool();
				_upgradedDamageFxPool.customPool.onInstanceCreated = ScaleUpAndShowDamageFx;
					
				break;
					
			case AbstractWeapon.EUpgradeType.E_RANGE_IMPROVED:
				_range.eRange = _upgradedRange.eRange;
				// _damageUpgraded only affects damage effect instances created after this point,
				// in ScaleUpAndShowDamageFx.
				_damageUpgraded = true;
				break;
					
			default:
				break;
		}
	}

	private void ScaleUpParticles(GameObject simpleFx)
	{
		simpleFx.GetComponent<ParticleScaler>().particleScale = 4;
	}

	void ScaleUpAndShowDamageFx(GameObject simpleFx)
	{
		simpleFx.GetComponent<ParticleScaler>().particleScale = 4;
		
		if(_damageUpgraded)
		{
			simpleFx.SetActiveRecursively(true);
		}
	}

	#endregion
}
