using UnityEngine;

/// <summary>
/// Lets a bullet know the tap weapon that fired it.
/// </summary>
public class BulletOverride : MonoBehaviour
{
	private WeaponTapProjectile _currentWeapon;

	public void SetCurrentWeapon(WeaponTapProjectile weapon)
	{
		_currentWeapon = weapon;
	}
}
