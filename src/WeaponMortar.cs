/*
 * The mortar: a parabolic explosive weapon with upgrades for reload time, flight time and
 * explosive shells. Once shells are explosive, each explosion also spawns a pooled fx that returns
 * to its pool when it ends. Every hittable the blast reaches then takes the explosive damage right
 * after the base damage.
 */
using UnityEngine;

public class WeaponMortar : WeaponParabolicExplosive
{
	[SerializeField]
	private float				_upgradedReloadTime;
	[SerializeField]
	private float				_upgradedFlyDuration;
	
	[SerializeField]
	private DamageProperties	_upgradeExplosiveDamage;
	
	private bool				_explosive;
				
	[SerializeField]
	private Pool				_explosiveDamageAdditionalFx;

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_MORTAR;
		}
	}

	// events callbacks ========================================================

	public override void Upgrade(EUpgradeType eUpgrade)
	{
		base.Upgrade(eUpgrade);
		
		switch (eUpgrade) 
		{
		case EUpgradeType.E_RELOAD_TIME_REDUCED:

			_magazine.ReloadTime = _upgradedReloadTime;
			break;
			
		case EUpgradeType.E_FLY_DURATION_REDUCED:
			
			// Shoot reads the flight time, so the new value applies from the next throw.
			ProjectileFlyingTime = _upgradedFlyDuration;
			break;

		case EUpgradeType.E_EXPLOSIVE_BULLETS:

			_explosive = true;
			break;
		}
	}
	
	// overrides ExtraStart ====================================================

	protected override void ExtraStart()
	{
	}
	
	// overrides ExtraExplosion ================================================

	protected override void ExtraExplosion(Vector3 position)
	{
		if (_explosive)
		{
			SimpleFx fx = _explosiveDamageAdditionalFx.ObjectFromPool().GetComponent<SimpleFx>();
			fx.transform.position = position;
			fx.Init(0f, ExplosiveFxHasEnded);
		}
	}
		
	// overrides ExtraHitInExplosion ===========================================
	
	protected override void ExtraHitInExplosion(Hittable h)
	{
		// The base explosion handler calls this after applying _damage, so explosive shells hit
		// each target twice.
		if (_explosive)
			h.Hit(_upgradeExplosiveDamage);
	}
	
	private void ExplosiveFxHasEnded(GameObject sender)
	{
		_explosiveDamageAdditionalFx.ObjectBackToPool(sender);
	}
}
