/*
 * Base for tap weapons. Shoot takes the ground object that the BooleanTriggerAreaDetection sees
 * next to the owner and hands it to TryToShoot. TryToShoot fires only with a loaded shell,
 * optionally waiting for the IncastStrikeAnimationManager tap animation, then reloads.
 * ActuallyShoot draws a bullet from _bulletPool, starts its aura flight and routes its arrival to
 * BulletHasHit, which calls the subclass through ExtraBulletHasHit and spawns hit and ground
 * effects. Each attempt is reported to tapShoot with an ENoShootCause.
 */
using UnityEngine;
using System;

public abstract class WeaponTapProjectile : AbstractWeapon 
{
	#region private variables	
	
	[SerializeField]
	protected SimpleMagazineController _magazine;
	
	[SerializeField]
	protected DamageProperties _damage;
	
	[SerializeField]
	protected RangeProperties _range;

	[SerializeField]
	private float _bulletSpeed;
	
	[SerializeField]
	protected Pool _bulletPool;
	
	[SerializeField]
	protected Pool _piercingBulletPool;
	protected bool _piercing;
	
	[SerializeField]
	private Pool _tapFeedbackPool;
	
	[SerializeField]
	private Pool _groundHitPool;
	
	[SerializeField]
	private Pool _shotFxPool;

	private bool _inputsEnabled;
	#endregion	
	
	#region private and protected methods
	
	protected abstract void		ExtraStart();

	protected abstract void		ExtraBulletHasHit(GameObject sender, Transform target);

	protected abstract void		ExtraShoot(Vector3 start, Vector3 end, Hittable hittable);
	
	/// <summary>
	/// Reason passed to tapShoot; E_NONE means a bullet was actually fired.
	/// </summary>
	public	enum	ENoShootCause
	{
		E_NONE = 0,
		E_NO_AMMO = 1,
		E_OUT_OF_RANGE = 2,
		E_NO_VISIBILITY = 3
	}

	/// <summary>
	/// Invoked on every shot attempt.
	/// </summary>
	public	System.Action<ENoShootCause>		tapShoot = delegate { };

	/// <summary>
	/// A loaded (long press) shot was fired: the equipped long-press weapon's longPressShoot; the
	/// argument tells whether it was a successful shot.
	/// </summary>
	public	event System.Action<bool>			ShootTriggeredEvent
	{
		add		{ WeaponInstantiator.Instance.GetCurrentLongPressWeapon().longPressShoot += value; }
		remove	{ WeaponInstantiator.Instance.GetCurrentLongPressWeapon().longPressShoot -= value; }
	}

	/// <summary>
	/// A loaded (long press) shot was cancelled before firing: the long-press weapon's longPressCanceled.
	/// </summary>
	public	event System.Action					ShootCanceledEvent
	{
		add		{ WeaponInstantiator.Instance.GetCurrentLongPressWeapon().longPressCanceled += value; }
		remove	{ WeaponInstantiator.Instance.GetCurrentLongPressWeapon().longPressCanceled -= value; }
	}
    #endregion

	#region AbstractWeapon - methods to be overridden
	
	protected WeaponTapProjectile()
	{
		OnExitScene += OnStartExitScene;	// Stop updating after the destruction of the level
	}
	
	protected override void ExtraOnDestroy()
	{
		_magazine.Destroy();
	}

	public override AbstractMagazine Magazine
	{
		get
		{
			return _magazine;
		}
	}
	#endregion

	#region MonoBehaviour methods

	/// <summary>
	/// Every pooled bullet routes its Hook collisions to BulletHasHit, the same handler the aura
	/// arrival uses.
	/// </summary>
	private void InitBullet(GameObject go)
	{
		go.GetComponentInChildren<Hook>(true).OnCollision += delegate(GameObject bullet) {
			BulletHasHit(bullet);	
		};
	}
	
	/// <summary>
	/// InitBullet is added before ExtraStart, so it runs ahead of any onInstanceCreated handlers a
	/// subclass adds there.
	/// </summary>
	private void Start()
	{
		_bulletPool.onInstanceCreated += InitBullet;
		_magazine.Start();
		ExtraStart();	// Extra init
	}
	
	private bool _registeredOnExitSceneExtra = false;	
	
	private void	Update()
	{
		if(_inputsEnabled == false)
		{
			return;
		}
		_magazine.Update();
	}


	private void	OnStartExitScene()
	{
		IncastStrikeAnimationManager animManager = GetComponent<IncastStrikeAnimationManager>();
		_registeredOnExitSceneExtra = false;
		if(animManager != null)
		{
			animManager.ResetAnimation();
		}
	}

	#endregion

	#region WeaponTapProjectile - implementation
	
	public override void	EnableInput(bool enable)
	{
		HittableConfiguration hc;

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
		if (_inputController != null)
			_inputController.weaponTapEvents.tap -= Shoot;
		_inputController = InGameScene.Instance.InGameInputControllerInstance;
		if (enable)
			_inputController.weaponTapEvents.tap += Shoot;
		
		hc = GetComponent<HittableConfiguration>();
		if (hc != null)
			hc.synchronizeWithOutPower = _inputsEnabled;
	}
	
	/// <summary>
	/// Fires at the hittable the detector finds next to the weapon. Without one it reports
	/// E_NO_VISIBILITY at the end of the range and leaves the magazine untouched.
	/// </summary>
	public void		Shoot()
	{
		Hittable ground;
		BooleanTriggerAreaDetection detector;
		Vector3 end;
		bool isOnHittableGround;

		isOnHittableGround = false;
		
		// Same position
		detector = GetComponent<BooleanTriggerAreaDetection>();
		ground = detector.objectNextToOwner;
		if(ground != null)
		{
			end = ground.cachedTransform.position;
			isOnHittableGround = true;
			
			TryToShoot(ground, end, isOnHittableGround);
		}
		else
		{
			DisplayNoVisibilityFeedback(transform.position + (transform.forward * _range.DistanceMax));
			tapShoot(ENoShootCause.E_NO_VISIBILITY);
		}
	}
	
	private void TryToShoot(Hittable hittable, Vector3 end, bool isOnHittableGround)
	{
		IncastStrikeAnimationManager animManager;
		
		// With a tap animation, ActuallyShoot waits for its callback, but the magazine reloads
		// immediately, so the shell is spent at tap time. Failure causes are checked in order: no
		// ground first, then no loaded shell.
		if( _magazine.IsCurrentShellLoaded() && ( hittable != null || isOnHittableGround ) ) {
			// SHOOT !!!
			animManager = GetComponent<IncastStrikeAnimationManager>();
			if(animManager != null)
			{
				animManager.PlayTapAnimation(end ,() => { ActuallyShoot(transform.position + Vector3.down, end, hittable, isOnHittableGround); } );
			}
			else
			{
				ActuallyShoot(transform.position + Vector3.down, end, hittable, isOnHittableGround);
			}
			_magazine.Reload();
		} else {
			if( !isOnHittableGround)
			{
				DisplayNoVisibilityFeedback(transform.position + (transform.forward * _range.DistanceMax));
				tapShoot(ENoShootCause.E_NO_VISIBILITY);
			}
			else if(!_magazine.IsCurrentShellLoaded())
			{
				DisplayNoAmmoFeedback(transform.position);
				tapShoot(ENoShootCause.E_NO_AMMO);
			}
			else
			{
				DisplayNoVisibilityFeedback(transform.position + (transform.forward * _range.DistanceMax));
				tapShoot(ENoShootCause.E_OUT_OF_RANGE);
			}
		}
	}
	
	private void ActuallyShoot(Vector3 start, Vector3 end, Hittable hittable, bool isOnHittableGround)
	{
		GameObject projectile;
		AuraComponent2D aura2D;
		
		projectile = _bulletPool.ObjectFromPool();
		// The projectile is parented to the weapon's parent and given the weapon's rotation. It is
		// placed at start plus the pool instance's position turned into the weapon's orientation,
		// then moved under BulletManager's transform.
		projectile.transform.parent = transform.parent;
		projectile.transform.localScale = Vector3.one;
		projectile.transform.rotation = transform.rotation;
		projectile.transform.position = start + transform.TransformVector(_bulletPool.instancePool.transform.position);
		projectile.transform.parent = BulletManager.getInstance.transform;
		aura2D = projectile.GetComponent<AuraComponent2D>();
		if( aura2D != null ) {
			aura2D.destination = hittable != null ? hittable.gameObject : null;
			aura2D.StartAnim( start, end );
			BulletOverride bov = projectile.GetComponent<BulletOverride>();
			if( bov != null ) {
				bov.SetCurrentWeapon(this);
			}
			aura2D.PositionHasArrived += BulletHasHit;
		}
		ExtraShoot(start, end, hittable);
		// Success is reported before piercing and tracking are configured on the projectile.
		tapShoot(ENoShootCause.E_NONE);

		if(_piercing == true)
		{
			projectile.GetComponentInChildren<Hook>().UnhookOnFirstCollision = false;
		}
		
		// With ground but no Hittable the BulletFollow target is set to null, so the bullet does
		// not track anything.
		if(isOnHittableGround || hittable != null)
		{
            BulletFollow bulletFollow = projectile.GetComponent<BulletFollow>();
            if (bulletFollow)
    			bulletFollow.target = (hittable != null) ? hittable.cachedTransform : null;
		}
	}
	
	/// <summary>
	/// Shared by aura arrival and hook collision; the aura's destination must be set, because its
	/// transform is passed to the subclass. The hit effect takes the bullet's position and parent,
	/// and the ground effect appears 10 units above with a random flip.
	/// </summary>
	protected void		BulletHasHit(GameObject sender)
	{
		Hit hitFx;
		GameObject destination;
		
		destination = sender.GetComponent<AuraComponent2D>().destination;
		sender.GetComponent<AuraComponent2D>().PositionHasArrived -= BulletHasHit;
		ExtraBulletHasHit(sender, destination.transform);
		Hittable target = destination.GetComponentInParent<Hittable>();
		if (target != null)
			target.TakeDamagesAndEarnRewards(_damage, sender.transform.position);
		
		hitFx = _tapFeedbackPool.ObjectFromPool().GetComponent<Hit>();

		GroundFXHandling(sender.transform.position);
		hitFx.transform.position = sender.transform.position;
		hitFx.transform.parent = sender.transform.parent;
		_bulletPool.ObjectBackToPool(sender);
	}

	private void GroundFXHandling(Vector3 position)
	{
		SimpleFx groundFX;
		
		groundFX = _groundHitPool.ObjectFromPool().GetComponent<SimpleFx>();
		groundFX.gameObject.SetActive( true );
		groundFX.transform.position = position + 10f * Vector3.up;
		groundFX.Flip = PickableObject.BooleanRandom();
	}

	/// <summary>
	/// position places the NO_AMMO feedback, while the shot effect is always put at the weapon
	/// itself.
	/// </summary>
	private void DisplayNoAmmoFeedback(Vector3 position)
	{
		SimpleFx fx;

		fx = _shotFxPool.ObjectFromPool().GetComponent<SimpleFx>();
		fx.transform.position = gameObject.transform.position;
		
		DisplayFeedback(FXManager.powerType.NO_AMMO, position);
	}

	private void DisplayNoVisibilityFeedback(Vector3 position)
	{
		DisplayTapFeedback(position);
	}
	private void DisplayTapFeedback(Vector3 pos)
	{
		GameObject go;

		go = _tapFeedbackPool.ObjectFromPool();
		go.transform.position = pos;
	}

	static void enableFx(GameObject go)
	{
		go.SetActiveRecursively(true);
	}

	/// <summary>
	/// Repools the PickupItem on the object or, failing that, on a child; objects with neither are
	/// left alone.
	/// </summary>
	static void repoolFx(GameObject go)
	{
		PickupItem pickupItem;
		
		pickupItem = go.GetComponent<PickupItem>();
		if(pickupItem == null)
		{
			pickupItem = go.GetComponentInChildren<PickupItem>();
		}
		if(pickupItem != null)
		{
			pickupItem.Repool();
		}
	}

	void destroyFx(GameObject fx)
	{
		Destroy(fx);
	}
	
	#endregion
}
