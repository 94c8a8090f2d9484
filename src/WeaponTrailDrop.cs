/*
 * Base for a slide power. Once the drawn trail reaches _minimumSlideDistance, DoubleSlideMove
 * rebuilds it into a six-point flight path and asks Launcher for a helicopter. DoubleSlideEnd then
 * counts the bombs, places the helicopter at the path start and starts a loop timer calling
 * LaunchBullet. Update, gated by EnableInput, ticks the time magazine and runs the state machine.
 * LaunchBullet drops one bomb per call and, after the last, switches to HELICO_MOVE_OUT and stops
 * the rotor effect.
 */
using UnityEngine;

public abstract class WeaponTrailDrop : AbstractWeapon
{
	#region parameters
	
	/// <summary>
	/// Drives Update: DoubleSlideMove sets AIMING, DoubleSlideEnd sets FIRING, LaunchBullet
	/// sets HELICO_MOVE_OUT after the last bomb, and NONE follows arrival, short slides and scene
	/// exit.
	/// </summary>
	private enum			EPowerState
	{
		E_POWER_STATE_NONE = 0,
		E_POWER_STATE_AIMING,
		E_POWER_STATE_FIRING,
		E_POWER_STATE_HELICO_MOVE_IN,
		E_POWER_STATE_HELICO_MOVE_OUT,
	}
	
	[SerializeField]
	protected TimeMagazineController _magazine;
	
	[SerializeField]
	protected DamageProperties _explosionDamage;
	
	[SerializeField]
	private float _explosionRadius;

	[SerializeField]
	private float	_minimumSlideDistance;
	
	[SerializeField]
	private float	_bulletDropAltitude;
	
	[SerializeField]
	private float	_helicoArrivalTime;
	
	[SerializeField]
	private float	_helicoDescendDeceleration;
	
	[SerializeField]
	private float	_helicoBaseForwardSlope;
	
	[SerializeField]
	private float	_helicoBalancingFrequency;
	
	[SerializeField]
	private float	_helicoBalancingMaxAngle;

	[SerializeField]
	private float	_bulletSpacing;
	/// <summary>
	/// Written by the BulletSpacing setter and read by DoubleSlideEnd to stretch the spacing
	/// between bombs.
	/// </summary>
	private float	_bulletSpacingRatio;
	private int		_bulletSpacingModificationCount;
	
	[SerializeField]
	private float	_timeBetweenTwoBullets;
	
	[SerializeField]
	protected float	_bulletRandomLateralSpacing;
	
	[SerializeField]
	private float	_bulletSpeed;
	
	[SerializeField]
	private Pool _bombsPool;
	
	[SerializeField]
	private Pool _explosionPool;
	
	[SerializeField]
	private Pool _explosionDetectionPool;
	
	[SerializeField]
	private GameObject _helicoPrefab;
	private GameObject _helico;
	
	public event System.Action doubleSlideShoot;
	public event System.Action doubleSlideHasPassed;
	
	private EPowerState _currentState;
	
	private int  _progress;
	private int _bulletsNumber;

	private GameplayLoopTimer _launchBulletTimer;
	
	private float _helicoSpeed;
	private float _helicoProgress;
	private float _helicoTotalProgress;
	
	private Animation _helicoAnimation;

	private bool _helicoFxStopped;

	/// <summary>
	/// Captured from _bulletDropAltitude when the first bomb is created; HELICO_MOVE_IN
	/// interpolates the helicopter's altitude from it towards the current _bulletDropAltitude.
	/// </summary>
	private float _bulletDropAltitudeInit;

	private bool _inputsEnabled = false;
	
	#endregion
	
	#region variables - trail
	
	[SerializeField]
	private TrailFeedback _trailProjectorPrefab;
	
	[SerializeField]
	private TrailFeedback _trailDecalPrefab;
	
	private TrailFeedback _trailFeedback;
	
	#endregion
	
	#region properties
	
	/// <summary>
	/// Only a real change repools the explosions; assigning the current value does nothing.
	/// </summary>
	protected float	ExplosionRadius
	{
		set
		{
			if(_explosionRadius != value)
			{
				_explosionRadius = value;
				ChangeExplosionRadius();
			}
		}	
	}
	
	protected Pool	ExplosionPool
	{
		set
		{
			_explosionPool = value;
			_explosionPool.onInstanceCreated += InitExplosionDetection;
			ChangeExplosionPool(_explosionPool);
		}
	}

	/// <summary>
	/// Stores the new spacing as a ratio of the serialized one and counts the calls: with a
	/// serialized spacing of 4, setting 6 stores 1.5.
	/// </summary>
	protected float	BulletSpacing
	{
		set
		{
			_bulletSpacingRatio = value / _bulletSpacing;
			++_bulletSpacingModificationCount;
		}	
	}
	
	#endregion

	#region Methods - Unity callbacks

	/// <summary>
	/// Each new bomb gets a TrailBombManager if it lacks one, and a move controller travelling at
	/// _bulletSpeed down to _bulletDropAltitude.
	/// </summary>
	private void InitBombPool(GameObject go)
	{
		TimeLimitedMoveController tlmc;

		if( go.GetComponent<TrailBombManager>() == null )
			go.AddComponent<TrailBombManager>();

		tlmc = go.GetComponent<TimeLimitedMoveController>();
		tlmc.speed = _bulletSpeed;
		tlmc.destination.y = _bulletDropAltitude;
		go.GetComponent<TrailBombManager>().hasLanded = Explosion;
		if(_bulletDropAltitudeInit == 0f)
		{
			_bulletDropAltitudeInit = _bulletDropAltitude;
		}
		
	}
	private void	InitExplosionDetectionPool(GameObject go)
	{
		TriggersAreaDetection td;
		
		// Activate the detection pool
		td = go.GetComponentInChildren<TriggersAreaDetection>();
		if(td != null)
			td.signalDetectionState = TriggersAreaDetection.ESignalDetectionState.E_ACTIVE;
	}
	private void	InitExplosionDetection(GameObject go)
	{
		TriggersAreaDetection td;
		BoxCollider bc;
		
		// Activate the detector
		td = go.transform.FindChild("detector").GetComponent<TriggersAreaDetection>();
		if(td != null)
			td.signalDetectionState = TriggersAreaDetection.ESignalDetectionState.E_ACTIVE;
		td.detectionDoneEvent += ExplosionDetectionDone;
		// Resize the detector
		bc = go.transform.FindChild("detector").GetComponent<BoxCollider>();
		if(bc != null)
		{
			// The detector is 48 wide and ten radii deep, so an _explosionRadius of 2 gives depth
			// 20 centred 10 ahead.
			bc.size = new Vector3(48, 1, _explosionRadius * 2 * 5);
			bc.center = new Vector3(0f, 0.5f, _explosionRadius * 5);
		}
		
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
	
	/// <summary>
	/// Pool hooks are installed before any instance is drawn, the magazine then creates its timer,
	/// and ExtraStart comes last.
	/// </summary>
	private void	Start()
	{		
		// Pools init
		_bombsPool.onInstanceCreated += InitBombPool;
		
		_explosionDetectionPool.onInstanceCreated += InitExplosionDetectionPool;
		
		_explosionPool.onInstanceCreated += InitExplosionDetection;
		ChangeExplosionPool(_explosionPool);
		
		_trailFeedback = (TrailFeedback)Instantiate(_trailProjectorPrefab);
		
		
		// Magazine
		_magazine.Start();

		ExtraStart();
	}
	
	private bool _registeredOnExitSceneExtra = false;

	private void	Update()
	{
		BoxCollider bc;
		
		if(_inputsEnabled == false)
		{
			return;
		}
		
		ExtraUpdate();
		
		bc = GetComponent<BoxCollider>();
		bc.enabled = true;
		
		_magazine.Update();
		
		switch(_currentState)
		{
		case EPowerState.E_POWER_STATE_HELICO_MOVE_IN:
		case EPowerState.E_POWER_STATE_HELICO_MOVE_OUT:
				
				// Progress advances by the current speed while the speed drops by
				// _helicoDescendDeceleration per second, so the approach slows down over time.
				_helicoProgress += _helicoSpeed * Time.deltaTime;
				_helicoSpeed -= (_helicoDescendDeceleration * Time.deltaTime);
				
				// ratio runs from 0 to 1 over the approach and drives the altitude. The model
				// pitches by _helicoBaseForwardSlope times a cosine of progress: slope 10 and
				// frequency 0.5 give 10° at progress 0 and -10° at progress 1.
				float ratio = _helicoProgress / _helicoTotalProgress;
				float alti = Mathf.Lerp( _bulletDropAltitudeInit , _bulletDropAltitude, ratio );
				float forwardSlope = _helicoBaseForwardSlope * Mathf.Cos(2 * Mathf.PI * _helicoBalancingFrequency * _helicoProgress);
				
				_helico.transform.position = new Vector3(_helico.transform.position.x, alti, _helico.transform.position.z);
				_helico.transform.GetComponentInChildren<Animation>().transform.rotation = Quaternion.Euler(forwardSlope, transform.eulerAngles.y, 0f);


				// On arrival the helicopter stops listening for scene exit, its effect is released
				// immediately, and the state returns to NONE.
				if(_helicoProgress >= _helicoTotalProgress)
				{
					// Stop updating after the destruction of the level
					_helico.GetComponent<WeaponTrailFX>().OnExitScene -= OnStartExitScene;
					FXManager.getInstance.StopFx(_helico, FXManager.EDeallocationPolicy.E_IMMEDIATE);
					
					_currentState = EPowerState.E_POWER_STATE_NONE;
				}
				break;
				
		case EPowerState.E_POWER_STATE_FIRING:
				
				// Raised on every FIRING frame, not just once.
				if(doubleSlideHasPassed != null)
				{
					doubleSlideHasPassed();
				}
				
				_launchBulletTimer.Tick();
				// The helicopter flies the trail towards its arrival point.
				_helico.transform.position = Vector3.MoveTowards(_helico.transform.position, _trailFeedback.path[4], _helicoSpeed * Time.deltaTime);
				
				break;
				
		default:
				
				break;
		}
	}
	
	/// <summary>
	/// On scene exit an explosion is spawned at the weapon and the power state resets.
	/// </summary>
	private void	OnStartExitScene()
	{
		Explosion(transform.position);
		
		_currentState = EPowerState.E_POWER_STATE_NONE;
		_registeredOnExitSceneExtra = false;
	}
	
	#endregion
	
	#region public methods 
	
	public override void	EnableInput(bool enable)
	{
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
		InGameInputController.SlidingEvents events;
		if (_inputController != null)
		{
			events = _inputController.weaponDoubleSlideEvents;
			events.move -= DoubleSlideMove;
			events.end -= DoubleSlideEnd;
			events.cancel -= DoubleSlideCancel;
		}
		_inputController = InGameScene.Instance.InGameInputControllerInstance;
		if (enable)
		{
			events = _inputController.weaponDoubleSlideEvents;
			events.move += DoubleSlideMove;
			events.end += DoubleSlideEnd;
			events.cancel += DoubleSlideCancel;
		}
	}
	
	#endregion

	#region local methods 
	
	/// <summary>
	/// Drops the trail drawn so far.
	/// </summary>
	private void	DoubleSlideCancel()
	{
		_trailFeedback.Clear();
	}
	
	/// <summary>
	/// Each drag step appends the weapon's position; while the trail is shorter than the minimum,
	/// the state stays NONE.
	/// </summary>
	private void	DoubleSlideMove()
	{
		Vector3 arrivalPoint;
		
		_trailFeedback.AddPoint(GesturePointOnGround());
		
		if(_trailFeedback.Length() >= _minimumSlideDistance)
		{
			if(doubleSlideShoot != null)
			{
				doubleSlideShoot();
			}
			
			_currentState = EPowerState.E_POWER_STATE_AIMING;
			
			// Trails whose processed part is still under the minimum are processed over the
			// minimum; otherwise over the excess, so a minimum of 10 with 14 processed processes
			// 4.
			if(_trailFeedback.ProcessedLength() < _minimumSlideDistance)
			{
				_trailFeedback.ProcessPath(_minimumSlideDistance);
			}
			else
			{
				_trailFeedback.ProcessPath
					(_trailFeedback.ProcessedLength() - _minimumSlideDistance);
			}
			
			
			// The slide is not registered anymore, down here we use _trailFeedback.lastSegment
			
			// Calculating third depature: those points use TrailFeedback.ProcessedPath instead of TrailFeedback.path
			Vector3 direction = _trailFeedback.CurrentPositionOnPath() - _trailFeedback.LastPositionOnPath();
			direction.Normalize();
			
			// firstDeparture steps back along the final direction until z matches the weapon's z,
			// so the helicopter enters in line with the trail. With a current z of 30, weapon z of
			// 0 and direction z of 0.5, it moves back 60 along the direction. thirdDeparture is
			// one unit back from the current point.
			Vector3 secondDeparture = _trailFeedback.CurrentPositionOnPath();
			Vector3 firstDeparture = secondDeparture - (((secondDeparture.z - transform.position.z)/ direction.z) * direction);
			Vector3 thirdDeparture = _trailFeedback.CurrentPositionOnPath() - direction;
			
			
			// Everything is processed : locking everything (the listener itself, and TrailFeedback.segment)
			_trailFeedback.Clear();
			Input.multiTouchEnabled = false;
			
			// Calculating third arrival: those points use TrailFeedback.path
			arrivalPoint = _trailFeedback.LastPositionOnPath();
			direction = _trailFeedback.LastPositionOnPath() - _trailFeedback.secondLastPositionOnPath();
			direction.Normalize();
			// The other two arrival points sit 50 units before and after the last point, along
			// applyIntelDistorderToDirection of the final direction.
			Vector3 arrival2 = arrivalPoint - (applyIntelDistorderToDirection(direction) * 50f);
			Vector3 arrival3 = arrivalPoint + (applyIntelDistorderToDirection(direction) * 50f);
			
			// Our path has only two points: rearranging it with desired points (aligned on trajectory of course)
			_trailFeedback.path[0] = firstDeparture;
			_trailFeedback.path[1] = secondDeparture;
			_trailFeedback.path[2] = thirdDeparture;
			_trailFeedback.path[3] = arrival2;
			_trailFeedback.path[4] = arrivalPoint;
			_trailFeedback.path[5] = arrival3;
			
			// Launcher is asked for a helicopter at firstDeparture; DoubleSlideEnd later reads it
			// back from Launcher.Helico.
			Launcher.getInstance.getHelico(firstDeparture);
		}
		else
		{
			_currentState = EPowerState.E_POWER_STATE_NONE;
		}
	}
	
	private void	DoubleSlideEnd()
	{
		float		helicoFlyingDuration;
		float		timeBetweenTwoBullets;
		float		bulletSpacing = _bulletSpacing;
		Vector3		firstDeparture;
		
		GameplayObjectFactory._isBombPowerGrid = false;
		
		_progress = 0;
		_trailFeedback.Clear();
		Input.multiTouchEnabled = _inputsEnabled;
		// Only a trail long enough calls the run, and only with a shell in the magazine.
		if(_currentState != EPowerState.E_POWER_STATE_AIMING || _magazine.magazineProperties.currentNbShells < 1)
		{
			return;
		}
		
		// Starting count is one plus the processed length over 82.5% of the spacing, rounded up:
		// length 33 with spacing 4 gives 1 + ceil(10) = 11.
		_bulletsNumber = 1 + (int) Mathf.Ceil( _trailFeedback.ProcessedLength() / (0.825f * _bulletSpacing));
		// After more than one BulletSpacing assignment, the spacing becomes ratio × spacing ×
		// (count − 1). In both branches the count is then trimmed or grown so that (count − 1)
		// gaps fit the usable length: the processed length minus how far ahead of the weapon the
		// path starts. With usable length 30, spacing 4 and 11 bombs, 40 exceeds 30, so floor(10 /
		// 4) = 2 are removed, leaving 9.
		if( _bulletSpacingModificationCount > 1 ) {
			bulletSpacing = _bulletSpacingRatio * _bulletSpacing * (_bulletSpacingModificationCount - 1);
			firstDeparture = _trailFeedback.FirstPositionOnPath();
			if( bulletSpacing * (_bulletsNumber - 1)  > (_trailFeedback.ProcessedLength()- (firstDeparture.z - transform.position.z)))

				_bulletsNumber -= (int) Mathf.Floor((bulletSpacing * (_bulletsNumber - 1)  - (_trailFeedback.ProcessedLength()- (firstDeparture.z - transform.position.z)) ) / bulletSpacing);
			else
				_bulletsNumber += (int) Mathf.Floor(((_trailFeedback.ProcessedLength()- (firstDeparture.z - transform.position.z)) - bulletSpacing * (_bulletsNumber - 1) ) / bulletSpacing);
		}
		else
		{
			if( _bulletSpacing * (_bulletsNumber - 1)  > (_trailFeedback.ProcessedLength()- (_trailFeedback.FirstPositionOnPath().z - transform.position.z)))

				_bulletsNumber -= (int) Mathf.Floor((_bulletSpacing * (_bulletsNumber - 1)  - (_trailFeedback.ProcessedLength()- (_trailFeedback.FirstPositionOnPath().z - transform.position.z)) ) / _bulletSpacing);
			else
				_bulletsNumber += (int) Mathf.Floor(((_trailFeedback.ProcessedLength()- (_trailFeedback.FirstPositionOnPath().z - transform.position.z)) - _bulletSpacing * (_bulletsNumber - 1) ) / _bulletSpacing);
		}
		
		Helico helico = Launcher.getInstance.Helico;
		
		// Without a helicopter the method logs and returns, leaving the state unchanged and no
		// bombs scheduled.
		if(helico == null)
		{
			Debug.LogError("Missing poolHelico");
			return;
		}
		
		_currentState = EPowerState.E_POWER_STATE_FIRING;
		_magazine.Reload();
		
		_helico = helico.gameObject;
		_helicoFxStopped = false;
		// The helicopter starts unrotated at path[0], the firstDeparture from DoubleSlideMove,
		// with its rotor effect reparented and reinitialised.
		_helico.transform.position = _trailFeedback.path[0];
		_helico.transform.rotation = Quaternion.identity;
		_helico.SetActiveRecursively(true);
		
		AbstractFx fx = helico.helicoRotorFeedback;
		fx.transform.parent = helico.transform;
		fx.Relocate();
		fx.InitFx();
		fx.startingDelay = 0f;
		
		_helicoAnimation = _helico.transform.GetComponentInChildren<Animation>();
		
		float	bulletRotationAngle = _helicoBalancingMaxAngle / (_bulletsNumber * Mathf.Ceil((_trailFeedback.ProcessedLength() - _minimumSlideDistance) / _bulletSpacing));
		if(_helicoAnimation != null)
		{
			// Flight duration is the arrival time plus the distance over bomb speed, where the
			// distance is the length, lateral spread per bomb and spacing per gap. Arrival 2,
			// length 30, 9 bombs, spread 1, spacing 4 and speed 10 give 2 + 67 / 10 = 8.7. The
			// balancing animation speed scales with the bomb count over that duration.
			helicoFlyingDuration = _helicoArrivalTime + ((_trailFeedback.ProcessedLength() + (_bulletsNumber ) * _bulletRandomLateralSpacing + (_bulletsNumber - 2) * bulletSpacing) / _bulletSpeed);
			timeBetweenTwoBullets = (0.9f * helicoFlyingDuration - 3f) / _bulletsNumber;
			_helicoAnimation["helicoBalancingAnim"].speed = ((1f / _helicoBalancingFrequency) / helicoFlyingDuration) * _bulletsNumber ;
			_helicoAnimation["helicoBalancingAnim"].wrapMode = WrapMode.ClampForever;
		}
		else
		{
			Debug.LogError("Please remove the helico prefab from FXs, and replace it with the original one");
		}
		
		_trailFeedback.FlipMirror = false;
		// The first bomb drops immediately; the loop timer, ticked from Update during FIRING,
		// drops the rest every _timeBetweenTwoBullets.
		_launchBulletTimer = new GameplayLoopTimer(_timeBetweenTwoBullets, LaunchBullet);
		_launchBulletTimer.Start(_timeBetweenTwoBullets, true);
		LaunchBullet();			// The first bullet does not wait
		_helicoSpeed = _bulletSpeed;
		_helicoProgress = 0f;
		// Total approach distance is the processed length plus one spacing per gap between bombs.
		_helicoTotalProgress = _trailFeedback.ProcessedLength() + (_bulletsNumber - 1) * bulletSpacing;
	}
	
	private void	LaunchBullet()
	{
		float	bulletRatio;
		Vector3	aimPosition;
		Vector3 direction;
		bulletRatio = _progress;
		// With more than one bomb the added term is 0, so with 10 bombs the call at progress 9 (the
		// last bomb) gives 1. With a single bomb it divides 1 by 0, the ratio becomes infinite and
		// passes the 0.97 test below.
		bulletRatio += (float)(_bulletsNumber == 1 ? 1 : 0) / (float)(_bulletsNumber - 1);
		bulletRatio /= (float) (_bulletsNumber - 1);
		
		// Once every bomb has dropped, the state moves to MOVE_OUT, the timer is cancelled and the
		// trail cleared. ScoreManager.hit is set unless the ship has the fire-control bonus, and
		// the helicopter's effect is stopped; a missing ship logs and returns before that stop.
		if(_progress >= _bulletsNumber)
		{
			// Ended
			_currentState = EPowerState.E_POWER_STATE_HELICO_MOVE_OUT;
			
			_launchBulletTimer.Cancel();
			_trailFeedback.Clear();
			
			GameObject go = Root.Instance.spaceShip;
			SkinShipProperties skinShipProp = (go == null) ? null : go.GetComponent<SkinShipProperties>();
			if(skinShipProp == null) {
				Debug.LogError("Missing GameObject with SkinShipProperties on it");
				return;
			}
			bool hasUpdgradeFireControl = skinShipProp.getBonusUpgradeFireControl();
			if( !hasUpdgradeFireControl )
			{
				ScoreManager.getInstance.hit = true;
			}
			
			_helico.transform.GetComponentInChildren<AbstractStoppableFx>().StopFx();
			
			
			return;
		}
		
		aimPosition = _trailFeedback.CurrentPositionOnPath();
		
		direction = _trailFeedback.CurrentPositionOnPath() - _trailFeedback.LastPositionOnPath();
		direction.Normalize();
		
		Arrow arrow;
		
		// The Arrow is looked up under the helicopter's grandparent; it is repooled near the end
		// of the run, when the ratio exceeds 0.97, and told Dying after every call.
		arrow = _helico.transform.parent.parent.GetComponentInChildren<Arrow>();
		if(arrow != null && bulletRatio > 0.97f)
		{
			arrow.Repool();
		}
		
		// Bombs drop only while FIRING. Each aims one spacing back along the trail direction from
		// the point the run has reached (one spacing further per bomb from the trail's start),
		// jittered by up to _bulletRandomLateralSpacing on x and z, and starts one unit above the
		// helicopter.
		if(_currentState == EPowerState.E_POWER_STATE_FIRING)
		{
			// Pick the target to destroy
			aimPosition = _trailFeedback.FirstPositionOnPath() + direction * _bulletSpacing * (_progress + 1);
			
			// Target: calculate the dropping point (aligned on the trajectory)
			aimPosition -= direction * _bulletSpacing;
				aimPosition += new Vector3(Random.Range(-_bulletRandomLateralSpacing, _bulletRandomLateralSpacing), 0,
					Random.Range(-_bulletRandomLateralSpacing, _bulletRandomLateralSpacing));
				Shoot(_helico.transform.position + Vector3.up, aimPosition, null);
		}
		
		if(arrow != null)
		{
			arrow.Dying();
		}
		++_progress;
	}
	
	/// <summary>
	/// The bomb's x destination follows the helicopter's current x; ExtraShoot then receives the
	/// same start, end and hittable.
	/// </summary>
	private void	Shoot(Vector3 start, Vector3 end, Hittable hittable)
	{
		GameObject projectile;
		
		projectile = _bombsPool.ObjectFromPool();
		projectile.GetComponent<TimeLimitedMoveController>().destination.x = _helico.transform.position.x;
		projectile.GetComponent<TimeLimitedMoveController>().destination.z = end.z;
		projectile.transform.position = start;
		ExtraShoot(start, end, hittable);
	}
	
	/// <summary>
	/// Draws one _explosionPool instance for the bomb, and ExplosionFx draws a second for the
	/// visual, raised 10 units, set to 270° on x with a random flip and handed to SoundManager.
	/// </summary>
	private void	Explosion(Vector3 position)
	{
		Weapon_TrailDrop_Bomb projectile;
		
		projectile = _explosionPool.ObjectFromPool().GetComponent<Weapon_TrailDrop_Bomb>();
		
		projectile.transform.position = position;
		projectile.transform.localScale = Vector3.one;
		
		ExplosionFx(position);
		ExtraExplosionFx(position);
	}
	
	private void ExplosionFx(Vector3 position)
	{
		SimpleFx explosionFX;
		
		explosionFX = _explosionPool.ObjectFromPool().GetComponent<SimpleFx>();
		
		explosionFX.transform.position = position + 10f * Vector3.up;
		explosionFX.transform.eulerAngles = new Vector3(270, 0, 0);
		explosionFX.Flip = PickableObject.BooleanRandom();
		
		SoundManager.getInstance.pickableFx = explosionFX;
	}
	
	protected virtual void ExtraExplosionFx(Vector3 position)
	{
	}

	protected virtual void ExtraShoot(Vector3 start, Vector3 end, Hittable hittable)
	{
	}

	/// <summary>
	/// Turns a direction as the intel disorder of the mission distorts it.
	/// </summary>
	private Vector3 applyIntelDistorderToDirection(Vector3 direction)
	{
		// No mission of this game carries an intel disorder: the direction is kept.
		return direction;
	}
	
	/// <summary>
	/// Damages every detected hittable and repools every Arrow found on a detected object or, failing
	/// that, on one of its parents; then the explosion is over.
	/// </summary>
	private void	ExplosionDetectionDone(TriggersAreaDetection sender)
	{
		GameObject[] targets;
		
		// Damage all arrows
		targets = sender.GetDetectedObjects();
		foreach(GameObject target in targets)
		{
			Arrow arrow;
			
			target.GetComponent<Hittable>().Hit(_explosionDamage);
			arrow = target.GetComponent<Arrow>();
			if(arrow == null)
			{
				arrow = target.GetComponentInParent<Arrow>();
			}
			if(arrow != null)
			{
				arrow.Repool();
			}
		}
		sender.GetComponentInParent<Weapon_TrailDrop_Bomb>().HasArrived();
	}
	
	
	
	private void	ChangeExplosionRadius()
	{
		// The pool keeps the creation handlers Start added, so the new instances are sized to the
		// new radius and hooked to ExtraExplosionHasEnded once.
		_explosionPool.Repool();	// Old explosions will still be using the old object.
	}
	
	protected void	ChangeExplosionPool(Pool newPool)
	{
		newPool.onInstanceCreated += delegate(GameObject explosionGO)
		{
			Weapon_TrailDrop_Bomb projectile;
			
			// Handle the creation of explosion GameObject
			projectile = explosionGO.GetComponent<Weapon_TrailDrop_Bomb>();
			projectile.OnHasArrived += delegate(GameObject sender) {
				ExtraExplosionHasEnded(sender.transform.position);
			};
		};
	}
	
	protected virtual void	ExtraStart() { }
	protected virtual void	ExtraUpdate() { }
	protected virtual void	ExtraExplosionHasEnded(Vector3 position) { }

	#endregion

	#region static methods - Fx

	private static void enableFx(GameObject fx)
	{
		fx.SetActiveRecursively(true);
	}

	private static void destroyFx(GameObject fx)
	{
		Destroy(fx);
	}
	
	#endregion
}
