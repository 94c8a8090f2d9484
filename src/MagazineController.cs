/*
 * Serializable data holders for weapons: RangeProperties names a range band, and DamageProperties
 * keeps a power type, a damage range and an ammo type behind write-only setters.
 */
using UnityEngine;
using System;

[Serializable]
public class RangeProperties
{
	public RangeData.ERange eRange;

	public float minRange;
	public float maxRange;
	public float baseSpeed;

	public float DistanceMax
	{
		get
		{
			return maxRange;
		}
	}
}

[Serializable]
public class DamageProperties
{
	[SerializeField]
	private FXManager.powerType _powerType;
	
	[SerializeField]
	private int	_damageMin;
	
	[SerializeField]
	private int	_damageMax;

	[SerializeField]
	private AmmoType	_ammoType;

	[SerializeField]
	private float	_effectRadius;

	[SerializeField]
	private bool	_hasVisual;

	[SerializeField]
	private bool	_stunInterruptAction;

	[SerializeField]
	private Character.EStunType	_stunType;

	[SerializeField]
	private float	_pushForce;

	[SerializeField]
	private int	_damageAmount;

	[SerializeField]
	private float	_clutchFactor;

	private GameObject	_damageInflicter;

	/// <summary>
	/// Static, so one value is shared by every instance; it starts as null.
	/// </summary>
	public static DamageProperties buildingDamages = null;

	public int DamageMin
	{
		get
		{
			return _damageMin;
		}
		set
		{
			_damageMin = value;
		}
	}
	public int DamageMax 
	{
		get
		{
			return _damageMax;
		}
		set
		{
			_damageMax = value;
		}
	}
	
	public AmmoType ammoType
	{
		get
		{
			return _ammoType;
		}
		set
		{
			_ammoType = value;
		}
	}

	/// <summary>
	/// Radius of the explosion: its detection and its visual.
	/// </summary>
	public float effectRadius
	{
		get
		{
			return _effectRadius;
		}
		set
		{
			_effectRadius = value;
		}
	}

	public bool hasVisual
	{
		get
		{
			return _hasVisual;
		}
		set
		{
			_hasVisual = value;
		}
	}

	public GameObject damageInflicter
	{
		get
		{
			return _damageInflicter;
		}
		set
		{
			_damageInflicter = value;
		}
	}

	public bool stunInterruptAction
	{
		get
		{
			return _stunInterruptAction;
		}
		set
		{
			_stunInterruptAction = value;
		}
	}

	public Character.EStunType stunType
	{
		get
		{
			return _stunType;
		}
	}

	public float pushForce
	{
		get
		{
			return _pushForce;
		}
	}

	/// <summary>
	/// The damage one hit does: damageAmount when set, otherwise a random value between min and max.
	/// </summary>
	public int Amount
	{
		get
		{
			return _damageAmount > 0 ? _damageAmount : UnityEngine.Random.Range(_damageMin, _damageMax + 1);
		}
	}

	public int damageAmount
	{
		get
		{
			return _damageAmount;
		}
		set
		{
			_damageAmount = value;
		}
	}

	public float clutchFactor
	{
		get
		{
			return _clutchFactor;
		}
		set
		{
			_clutchFactor = value;
		}
	}
}

public class RifleBulletRaycast
{
	private	static int	_staticGameplayObjectMask = 0;
}
