using UnityEngine;

/// <summary>
/// Hit points of a hittable or of the bunker (the bunker keeps one for life and one for its shield).
/// </summary>
public class HittableProperties : MonoBehaviour
{
	[SerializeField]
	private int _maxHitPoints;

	private int _currentHitPoints;
	private Bunker _bunker;

	public int CurrentHitPoints
	{
		get
		{
			return _currentHitPoints;
		}
	}

	public int MaxHitPoints
	{
		get
		{
			return _maxHitPoints;
		}
		set
		{
			_maxHitPoints = value;
		}
	}

	public float Ratio
	{
		get
		{
			return _maxHitPoints > 0 ? (float)_currentHitPoints / _maxHitPoints : 0.0f;
		}
	}

	public bool IsEmpty
	{
		get
		{
			return _currentHitPoints <= 0;
		}
	}

	/// <summary>
	/// Full hit points; the bunker given is told of each change.
	/// </summary>
	public void Init(Bunker bunker)
	{
		_bunker = bunker;
		SetHitPoints(_maxHitPoints);
	}

	public void SetHitPoints(int hitPoints)
	{
		_currentHitPoints = Mathf.Clamp(hitPoints, 0, _maxHitPoints);
		if (_bunker != null)
		{
			_bunker.RaiseHitPointHasChangedEvent();
		}
	}

	/// <summary>
	/// Takes the amount off; returns the part that was left over when the points ran out.
	/// </summary>
	public int Decrease(int amount)
	{
		int remainder = Mathf.Max(0, amount - _currentHitPoints);
		SetHitPoints(_currentHitPoints - amount);
		return remainder;
	}

	public void Increase(int amount)
	{
		SetHitPoints(_currentHitPoints + amount);
	}
}
