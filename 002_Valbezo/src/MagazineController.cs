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

	/// <summary>
	/// Static, so one value is shared by every instance; it starts as null.
	/// </summary>
	public static DamageProperties buildingDamages = null;

	public int DamageMin
	{
		set
		{
			_damageMin = value;
		}
	}
	public int DamageMax 
	{
		set
		{
			_damageMax = value;
		}
	}
	
	public AmmoType ammoType
	{
		set
		{
			_ammoType = value;
		}
	}
}

public class RifleBulletRaycast
{
	private	static int	_staticGameplayObjectMask = 0;
}
