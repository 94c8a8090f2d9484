using UnityEngine;
using System;

/// <summary>
/// The weapon wheel: which weapon is equipped, and an event when it changes.
/// </summary>
public class WeaponWheelData : MonoBehaviour
{
	#region nested types

	/// <summary>
	/// A weapon as the wheel and the weapon windows show it: its name and the gesture it uses.
	/// </summary>
	[Serializable]
	public class WeaponItem
	{
		public string displayName;

		public AbstractWeapon.EWeapon weapon = AbstractWeapon.EWeapon.E_NONE;

		[SerializeField]
		private AbstractWeapon.EWeaponType _mode;

		public AbstractWeapon.EWeaponType GetMode()
		{
			return _mode;
		}
	}

	/// <summary>
	/// An entry of the wheel.
	/// </summary>
	[Serializable]
	public class WheelItem
	{
		public WeaponItem originalWeapon;
	}

	#endregion

	private static WeaponWheelData _instance = null;

	public WheelItem equippedWeapon;

	public readonly RegistrableEvent<Action<WheelItem>> weaponHasChangedEvent = new RegistrableEvent<Action<WheelItem>>();

	public static WeaponWheelData Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
