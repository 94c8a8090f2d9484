/*
 * Moves a projectile along a curve driven by an abscissa that runs at constant speed from a start
 * value to an end value. Init builds the curve through the source, a midpoint raised by the first
 * control argument, and the destination. It sets abscissas 0, 1 and 1, so the hit and the end
 * arrive together after the given duration. Each frame, Update advances the abscissa, raises the
 * hit event once when it passes the hit value, and places and turns the object on the curve. At
 * the end, the projectile either chains a new arc or deactivates itself.
 */
using UnityEngine;
using System;

public class PowerProjectileParabolic : AbstractProjectileFx
{
	[SerializeField]
	private Abstract2DFunction _functionPrefab;
	/// <summary>
	/// Made from _functionPrefab for each flight; InitWithSpeed destroys the previous instance
	/// first.
	/// </summary>
	private Abstract2DFunction _localFunction;

	private float _abscissaSpeed;
	private float _startAbscissa;
	private float _hitAbscissa;
	private float _endAbscissa;
	
	private float _currentAbscissa;
	
	/// <summary>
	/// Cleared by StartFx, so the hit event fires once per flight and again on each chained arc.
	/// </summary>
	private bool _hasHit;

	/// <summary>
	/// Set by the launching weapon; E_WIDER_SHOT flattens the arc.
	/// </summary>
	public AbstractWeapon.EUpgradeType eWeaponUpgrade;

	/// <summary>
	/// True: at the end of the curve the projectile goes on to its next waypoint.
	/// </summary>
	public bool randomHorizontalOffsetsAreOn;

	private Vector3 _geometricDestination;
	
	public Abstract2DFunction FunctionPrefab
	{
		set
		{
			_functionPrefab = value;
		}
	}
	
	public void Init(float duration, Vector3 source, Vector3 dest, params float[] argsControl)
	{
		_geometricDestination = dest;

		// The midpoint is taken before the wider shot moves the ends, so it keeps its original
		// height.
		Vector3 middle = (source + dest) / 2.0f;
		if (argsControl != null && argsControl.Length > 0)
			middle.y += argsControl[0];

		// Worked example: ends 100 apart at height 0 with control argument 400 give middle.y =
		// 400, difference = (100 - 65) / 2 = 17.5 and lowest height = 0.2 * 400 = 80. source.y
		// becomes max(80, 382.5) = 382.5, and dest.y becomes max(-17.5, 80) = 80.
		if (eWeaponUpgrade == AbstractWeapon.EUpgradeType.E_WIDER_SHOT)
		{
			float distance = (dest - source).magnitude;
            float newAbsDistance = distance * .65f;
			float difference = (distance - newAbsDistance) / 2.0f;
			float lowestHeight = .2f * middle.y;

			source.y = Mathf.Max(lowestHeight, middle.y - difference);
			dest.y = Mathf.Max(dest.y - difference, lowestHeight);
		}

		// Abscissas 0, 1, 1 put the hit and the end at the same value, so both come after duration
		// seconds; a duration of 2 gives a speed of 0.5 per second.
		InitWithDuration(new Vector3(0.0f, 1.0f, 1.0f), duration);

		Vector3[] middles = { source, middle, dest };
		Vector3[] sources = new Vector3[3], destinations = new Vector3[3];
		sources.Set(middles, -1);
		destinations.Set(middles, 1);
		_localFunction.Init(sources, middles, destinations);
	}

	private void InitWithSpeed(Vector3 abscissas, float abscissaSpeed)
	{
		
		InitWithSpeed(abscissas.x, abscissas.y, abscissas.z, abscissaSpeed);
	}
	
	private void InitWithSpeed(float startAbscissa, float hitAbscissa, float endAbscissa, float abscissaSpeed)
	{
		// A reused projectile drops the curve of its last flight.
		if (_localFunction != null)
			GameObject.Destroy(_localFunction.gameObject);
		_localFunction = GameObject.Instantiate(_functionPrefab) as Abstract2DFunction;
		_localFunction.Init(startAbscissa, endAbscissa);
		
		_startAbscissa = startAbscissa;
		_hitAbscissa = hitAbscissa;
		_endAbscissa = endAbscissa;
		
		_abscissaSpeed = abscissaSpeed;
		_currentAbscissa = _startAbscissa;
	}
	
	private void InitWithDuration(Vector3 abscissas, float duration)
	{
		InitWithDuration(abscissas.x, abscissas.y, abscissas.z, duration);
	}
	
	private void InitWithDuration(float startAbscissa, float hitAbscissa, float endAbscissa, float duration)
	{
		// The speed is the abscissa span over the duration. Its sign follows end minus start, and
		// Update's tests handle both signs.
		float abscissaSpeed = (endAbscissa - startAbscissa)/duration;
		InitWithSpeed(startAbscissa, hitAbscissa, endAbscissa, abscissaSpeed);
	}
		
	public override void StartFx()
	{
		_hasHit = false;
		gameObject.SetActive(true);
	}
	
	private void Awake()
	{
	}

	/// <summary>
	/// The destination given to Init, before the wider shot lowers it.
	/// </summary>
	public Vector3 GeometricDestination()
	{
		return _geometricDestination;
	}

	private void HasHit()
	{
		OnHitFxEvent();
	}

	private void HasReachedEnd()
	{
		OnEndFxEvent();
	}

	/// <summary>
	/// The next arc starts where this one ended, toward a point a random horizontal offset away
	/// (up to a quarter of this arc's length), over the same time.
	/// </summary>
	private void MoveToNextWaypoint()
	{
		// Both ends are read before Init, which replaces _localFunction.
		Vector3 end = _localFunction.ComputePosition(_endAbscissa);
		Vector2 offset = UnityEngine.Random.insideUnitCircle * (end - _localFunction.ComputePosition(_startAbscissa)).magnitude * 0.25f;
		// Span over speed gives the same flight time again. No control argument is passed, so the
		// new midpoint is not raised.
		Init((_endAbscissa - _startAbscissa) / _abscissaSpeed, end, end + new Vector3(offset.x, 0f, offset.y));
		StartFx();
	}

	private void SetProjectileActivity(bool active)
	{
		gameObject.SetActive(active);
	}
	
	private void Update()
	{
		if (gameObject.activeSelf)
		{
			_currentAbscissa += _abscissaSpeed * Time.deltaTime;
			
			if (!_hasHit)
			{
				// With positive speed the hit comes once the abscissa reaches the hit value; with
				// negative speed it comes once the abscissa falls to it.
				if ((_abscissaSpeed >= 0.0f && _currentAbscissa >= _hitAbscissa) ||
					(_abscissaSpeed < 0.0f && _currentAbscissa <= _hitAbscissa))
				{
					_hasHit = true;
					HasHit();
				}
			}
			
			// The abscissa can pass the end by up to one frame's step, and the position is still
			// computed there before the end test.
			transform.position = _localFunction.ComputePosition(_currentAbscissa);
			Vector3 variation = _localFunction.ComputeVariation(_currentAbscissa);
			// Turns the object's x axis along the curve's direction at this abscissa.
			transform.localRotation = Quaternion.FromToRotation(Vector3.right, variation);
			
			if ((_abscissaSpeed >= 0.0f && _currentAbscissa >= _endAbscissa) ||
				(_abscissaSpeed < 0.0f && _currentAbscissa <= _endAbscissa))
			{
				// The end event fires at the end of every arc, including when the flight goes on
				// to another waypoint.
				HasReachedEnd();
				if (randomHorizontalOffsetsAreOn)
				{
					MoveToNextWaypoint();
				}
				else
				{
					SetProjectileActivity(false);
				}
			}
		}
	}
}
