/*
 * The grenade: a parabolic explosive weapon that can throw extra grenades after each shot. Upgrade
 * raises the magazine size, shortens the long-press charge, or turns on the extra shots.
 * ExtraShoot then schedules each extra throw on its own timer component.
 */
using UnityEngine;

public class WeaponGrenade : WeaponParabolicExplosive 
{
	[SerializeField]
	private int 				  _upgradedAmmoMax;
	[SerializeField]
	private float				  _upgradedChargeTime;
								  
	[SerializeField] 			  
	private float				  _upgradeInRadius;
	[SerializeField]				
	private float				  _upgradeOutRadius;
	[SerializeField]
	private int					  _upgradeExtraShotAmount;
	
	private bool				  _extraShotUpgrade;

	public override EWeapon Type
	{
		get
		{
			return EWeapon.E_GRENADE;
		}
	}
	
	// events callbacks ========================================================

	public override void Upgrade(EUpgradeType eUpgrade) 
	{
		base.Upgrade(eUpgrade);
		
		switch (eUpgrade) 
		{
		case EUpgradeType.E_AMMO_IMPROVED:

			_magazine.magazineProperties.maxShells = _upgradedAmmoMax;

			break;
			
		case EUpgradeType.E_CHARGETIME_REDUCED:

			LongpressLoadingDelay = _upgradedChargeTime;
				
			break;

		case EUpgradeType.E_EXTRA_PROJECTILES:
			_extraShotUpgrade = true;
			break;
		}
	}

	// callbacks ===============================================================

	protected override void ExtraShoot(Vector3 startPos, Vector3 destPos) 
	{
		if(_extraShotUpgrade)
		{	
			// Extra shot i leaves 0.15 * i seconds after the main one, so with 3 extras they leave
			// at 0.15, 0.30 and 0.45 seconds.
			for (int i = 1; i <= _upgradeExtraShotAmount; i++)
			{
				Vector3	pt = Random.insideUnitCircle;
	
				// Loop-body locals are fresh on each pass, so each delegate keeps its own start
				// and aim.
				Vector3	start = startPos;
				// The aim spreads within an ellipse around the target: up to the in radius along
				// the weapon's right axis, and up to the out radius along its forward axis.
				Vector3 aimPosition = destPos + pt.x * _upgradeInRadius * transform.right + pt.y * _upgradeOutRadius * transform.forward;
	
				float delay = 0.15f * i;
				GameplayTimer timer = GameplayTimer.CreateComponentInGameObject(gameObject);
				timer.Start(delay);
				timer.endLoopHandler += delegate() { Shoot(start, aimPosition); };
			}
		}
	}
}
