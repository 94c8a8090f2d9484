/*
 * A tap weapon that fires one pooled bullet plus its extra bullets at every Hittable its area detector reports.
 * ExtraStart enables the weapon's box collider and prepares each new bullet with the shared
 * animator settings before hiding it. It also makes each new detection instance active and routes
 * its DetectionDone back to this class. Upgrades switch to larger extra-bullet and wide-shot
 * settings or a longer range, or they push a shorter reload time into the magazine.
 */
using System;
using UnityEngine;

public class WeaponShotgun : WeaponTapProjectile 
{
	#region private and protected variables

	[SerializeField]
	private WideShotInfo	_wideShotConfiguration = new WideShotInfo();

	[SerializeField]
	private WideShotInfo	_upgradedWideShotConfiguration = new WideShotInfo();
	
	[SerializeField]
	private	int	_numberOfExtraBullets;
	
	[SerializeField]
	private int _upgradedNumberOfExtraBullets;

	[SerializeField]
	private float _upgradedReloadTime;
	
	[SerializeField]
	private Pool _detectionPool;

	[SerializeField]
	private RangeProperties _upgradedRange;

	[SerializeField]
	private Animator _bulletAnimator;

	[SerializeField]
	private Animation _bulletAnimation;
	#endregion

	#region private classes ------
	/// <summary>
	/// Serialized spread settings for the wide shot; Start stores _radiusAtMaxRange divided by the
	/// constant 10, so a radius of 25 gives 2.5.
	/// </summary>
	[Serializable]
	private class WideShotInfo
	{
		[SerializeField]
		private float	_radiusAtStart;
		
		[SerializeField]
		private float	_radiusAtMaxRange;
		
		private float	_maxRadiusDividedByMaxRange;
		
		[SerializeField]
		private float	_hitProbabilityMultiplier;
		
		public void		Start(RangeData.ERange eMaxRange)
		{
			_maxRadiusDividedByMaxRange = 10.0f;
			if (_maxRadiusDividedByMaxRange != 0.0f)
				_maxRadiusDividedByMaxRange  = _radiusAtMaxRange / _maxRadiusDividedByMaxRange;
		}

		/// <summary>
		/// A point around end, within the spread's radius at end's distance from start.
		/// </summary>
		public Vector3	Spread(Vector3 start, Vector3 end)
		{
			Vector2 offset = UnityEngine.Random.insideUnitCircle * (_radiusAtStart + Vector3.Distance(start, end) * _maxRadiusDividedByMaxRange);
			return end + new Vector3(offset.x, 0f, offset.y);
		}
	}

	#endregion

	#region abstract methods from AbstractWeapon

	/// <summary>
	/// Each new bullet receives _bulletAnimator and _bulletAnimation through
	/// RemoteAnimatorInitialisation when present, then is deactivated so it stays hidden until
	/// drawn. Each new detection instance is set active and its DetectionDone is forwarded to this
	/// weapon's DetectionDone.
	/// </summary>
	protected override void	ExtraStart()
	{
		BoxCollider bc;
		TriggersAreaDetection td;

		bc = GetComponent<BoxCollider>();
		bc.enabled = true;
		_wideShotConfiguration.Start(_range.eRange);
		
		// init bullet poo
		_bulletPool.onInstanceCreated += delegate(GameObject projectile) {
			ExtraShoot( Vector3.zero, Vector3.zero, null );
			RemoteAnimatorInitialisation animatorInitialisation = projectile.GetComponent<RemoteAnimatorInitialisation>();
			if( null != animatorInitialisation )
			{
				animatorInitialisation.animator = _bulletAnimator;
				animatorInitialisation.animation = _bulletAnimation;
			}
			projectile.gameObject.SetActiveRecursively(false);
		};

		// Init detection pool
		_detectionPool.onInstanceCreated += delegate(GameObject detection) {
			
			// Activate the detector
			td = detection.GetComponent<TriggersAreaDetection>();
			if(td != null) {
				td.signalDetectionState = TriggersAreaDetection.ESignalDetectionState.E_ACTIVE;
			}
			td.detectionDoneEvent += delegate(TriggersAreaDetection sender) {
				DetectionDone(sender);
			};
		};
		
	}
	
	/// <summary>
	/// A shot at a Hittable draws a detection at its end; the bullet pool's own call (no Hittable)
	/// draws none, so the extra bullets made on DetectionDone do not start new detections.
	/// </summary>
	protected override void ExtraShoot(Vector3 start, Vector3 end, Hittable hittable)
	{
		if (hittable == null)
			return;
		GameObject detection = _detectionPool.ObjectFromPool();
		detection.transform.position = end;
		detection.GetComponent<TriggersAreaDetection>().signalDetectionState = TriggersAreaDetection.ESignalDetectionState.E_ACTIVE;
	}

	protected override void ExtraBulletHasHit( GameObject sender, Transform target )
	{
	}

	#endregion
	
	/// <summary>
	/// setupProjectile closes over start and hittable, which the loop below reassigns before each
	/// call, so every projectile is placed and aimed for the current target.
	/// </summary>
	private void DetectionDone(TriggersAreaDetection sender)
	{
		GameObject[] targets;
		Hittable hittable = null;
		Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;

		System.Action<GameObject>	setupProjectile	= delegate(GameObject projectile) {
			projectile.transform.position =  start;
			projectile.transform.localScale = Vector3.one;
			Animator animator = projectile.GetComponent<Animator>();
			// Animated bullets report hits through ShootDoneCooldown; on its cooldown event the
			// magazine reloads if the current shell is empty, and the bullet pool is repooled.
			// Bullets without an Animator track the target's bulletBorderTransform instead.
			if( null != animator ) {
				ShootDoneCooldown  bulletAnimationEvents = projectile.GetComponent< ShootDoneCooldown >();

				if( bulletAnimationEvents != null ) {
                    bulletAnimationEvents.hasHit += BulletHasHit;
					bulletAnimationEvents.hasCooldown += delegate() {
						if(_magazine.IsCurrentShellLoaded() == false)
						{
							_magazine.Reload();
						}

						_bulletPool.Repool();
					}; 
				}
			} else {
				projectile.GetComponent<BulletFollow>().target = hittable.bulletBorderTransform;
				projectile.SetActive(true);
				AuraComponent2D aura2D = projectile.GetComponent<AuraComponent2D>();
				aura2D.destination = hittable.gameObject;
				aura2D.StartAnim(start, end);
				aura2D.PositionHasArrived += BulletHasHit;
			}
			RemoteAnimatorInitialisation rami = projectile.GetComponent<RemoteAnimatorInitialisation>();
			if( null != rami ) {
				rami.animator = _bulletAnimator;
			}
		};
		
		// Shoot bullets on every target
		targets = sender.GetDetectedObjects();
		_detectionPool.ObjectBackToPool(sender.gameObject);

		foreach(GameObject target in targets)
		{
			// One projectile plus the extra ones per Hittable, all starting one unit below the weapon,
			// the extra ones spread by the wide shot; detected objects with no parent Hittable get none.
			start = transform.position + Vector3.down;
			hittable = target.GetComponentInParent<Hittable>();
			if( null != hittable )
			{
				end = hittable.bulletBorderTransform.position;
				for (int i = 0; i <= _numberOfExtraBullets; i++)
				{
					setupProjectile( _bulletPool.Instantiate() );
					end = _wideShotConfiguration.Spread(start, hittable.bulletBorderTransform.position);
				}
			}
		}
	}

	#region public methods 

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_SHOTGUN;
		}
	}

	public override void Upgrade( AbstractWeapon.EUpgradeType eUpgrade )
	{
		base.Upgrade( eUpgrade );

		switch(eUpgrade)
		{
			// The extra-shots upgrade replaces the extra-bullet count and the whole wide-shot configuration
			// object at once.
			case AbstractWeapon.EUpgradeType.E_EXTRA_SHOTS:
				_numberOfExtraBullets = _upgradedNumberOfExtraBullets;
				_wideShotConfiguration = _upgradedWideShotConfiguration;
				_wideShotConfiguration.Start(_range.eRange);
				break;

			case AbstractWeapon.EUpgradeType.E_RANGE_IMPROVED:
				_range.eRange = _upgradedRange.eRange;
				break;

			// Goes through SimpleMagazineController.ReloadTime, which also restarts a running
			// reload loop with the new length.
			case AbstractWeapon.EUpgradeType.E_RELOAD_TIME_REDUCED:
                _magazine.ReloadTime = _upgradedReloadTime;
                break;

			default:
				break;
		}
	}

	#endregion
}
