/*
 * The bomb-trail weapon: a trail-drop weapon whose upgrades swap in serialized values. Upgrade
 * runs the base upgrade first, then, by type, sets the upgraded bullet spacing, reload time,
 * lateral scatter, or explosion damage together with its fx pool. Other types change nothing
 * beyond what the base does.
 */
using UnityEngine;

public class WeaponBombTrail : WeaponTrailDrop
{
	[SerializeField]
	private float			_upgradedBulletSpacing;
	[SerializeField]
	private DamageProperties	_upgradedExplosionDamage;
	[SerializeField]
	private float			_upgradedBulletRandomLateralSpacing;
	[SerializeField]
	private float			_upgradedMagazineReloadTime;

	[SerializeField]
	private Pool				_upgradedDamageExplosionFxPool;

	protected override void ExtraStart()
	{

	}
	
	// event callbacks =========================================================

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_BOMBTRAIL;
		}
	}

	public override void Upgrade(EUpgradeType eUpgrade) 
	{
		base.Upgrade(eUpgrade);		

		switch (eUpgrade) 
		{
			case EUpgradeType.E_AMMO_IMPROVED:

				BulletSpacing = _upgradedBulletSpacing;
				break;
				
			case EUpgradeType.E_RELOAD_TIME_REDUCED:
				
				_magazine.ReloadTime = _upgradedMagazineReloadTime;

				break;

			case EUpgradeType.E_WIDER_SHOT:

				_bulletRandomLateralSpacing = _upgradedBulletRandomLateralSpacing;
				
				break;
				
			case EUpgradeType.E_EXPLOSION_SIZE_IMPROVED:
				
				_explosionDamage = _upgradedExplosionDamage;
				// The fx pool changes along with the damage, so later blasts use the upgraded fx.
				ExplosionPool = _upgradedDamageExplosionFxPool;

				break;
		}
	}
}
