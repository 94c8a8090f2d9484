/*
 * Base class for the in-game weapons. It holds the weapon and upgrade tables and ties each weapon
 * to the scene's lifetime. Awake stores the shared scene accessor, subscribes to the scene's exit
 * start and to the magazine's bullet-used event, and turns the weapon's inputs on either at once
 * or when the scene becomes ready. When exit starts, the inputs go off and OnExitScene lets
 * subclasses stop their effects. OnDestroy drops whatever subscriptions remain and then calls
 * ExtraOnDestroy. Subclasses supply Type, Magazine and EnableInput, and may override the empty
 * Upgrade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class AbstractWeapon : MonoBehaviour
{
	/// <summary>
	/// The first eight values, E_NAPALM through E_BOMBTRAIL, are in the same order as the eight
	/// entries of weaponInfoByWeaponType. E_NONE and the values after it have no entry there.
	/// </summary>
	public enum EWeapon
	{
		E_NAPALM,
		E_MACHINEGUN,
		E_SIMPLERIFLE,
		E_MORTAR,
		E_SHOTGUN,
		E_GRENADE,
		E_FLAMETHROWER,
		E_BOMBTRAIL,
		
		E_NONE,

		// Default weapon of each gesture, saved by MissionVariables
		ERebelLaser,
		EP96,
		EM20,
		EHomingLaser,
	};

	public enum EWeaponType
	{
		E_TAP,
		E_LONGPRESS,
		E_DOUBLEFINGERSLIDE,
		E_DOUBLELONGPRESS,
		
		E_NONE
	}
	
	/// <summary>
	/// Display data for one upgrade: the name shown, the EUpgradeType the weapon's Upgrade
	/// receives, and a sprite name, which is empty for several entries in the table below.
	/// </summary>
	public class UpgradeInfo
	{
		public string name;
		public EUpgradeType eUpgrade;
		
		public string upradeSpriteName;
		
		public UpgradeInfo(string upgradeName, EUpgradeType eUpgrade, string upgradeSpriteName)
		{
			this.name = upgradeName;
			this.eUpgrade = eUpgrade;		
			this.upradeSpriteName = upgradeSpriteName;
		}
	}
	
	/// <summary>
	/// A weapon's name with its upgrades. It keeps the params array it was given and serves it
	/// through the indexer and both enumerators, in constructor order.
	/// </summary>
	public class WeaponInfo : IEnumerable<UpgradeInfo>
	{
		public string name;
		UpgradeInfo[] upgrades;
		
		public WeaponInfo(string weaponName, params UpgradeInfo[] weaponUpgrades)
		{
			this.name = weaponName;
			this.upgrades = weaponUpgrades;
		}
		
		public UpgradeInfo this[int i]
		{
			get
			{
				// An index outside the upgrades throws IndexOutOfRangeException, for example index
				// 3 on a weapon built with three upgrades.
				return upgrades[i];
			}
		}

		public IEnumerator<UpgradeInfo> GetEnumerator()
		{
			// The cast selects the array's generic enumerator; the array's own GetEnumerator,
			// which the non-generic version below uses, is untyped.
			return ((IEnumerable<UpgradeInfo>)upgrades).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return upgrades.GetEnumerator();
		}
	}

	public enum EUpgradeType
	{
		E_RANGE_IMPROVED,
		E_AUTO_FIRE,
		E_AMMO_IMPROVED,
		E_PIERCING_BULLETS,
		E_FRAGMENTATION_BULLET,
		E_WIDER_SHOT,
		E_RELOAD_TIME_REDUCED,
		E_EXTRA_SHOTS,
		E_EXPLOSION_SIZE_IMPROVED,
		E_FLY_DURATION_REDUCED,
		E_DAMAGE_IMPROVED,
		E_EXTRA_PROJECTILES,
		E_SHOT_DENSITY_IMPROVED,
		E_EXPLOSIVE_BULLETS,
		E_TRAIL_WIDTH_IMPROVED,
		E_SLOW_BURN,
		E_STICKY_FIRE,
		E_FIRESTARTER,
		E_CHARGETIME_REDUCED
	};
		
	/// <summary>
	/// One entry per weapon, in EWeapon order. Upgrade types repeat across weapons:
	/// E_RANGE_IMPROVED appears under mortar, shotgun, grenade and flamethrower. Shown names can
	/// differ from the type's wording, as with "R.O.T. Improved" for E_FLY_DURATION_REDUCED.
	/// </summary>
	public static readonly WeaponInfo[] weaponInfoByWeaponType =
	{
		new WeaponInfo("napalm",
			new UpgradeInfo("R.O.T. Improved", EUpgradeType.E_FLY_DURATION_REDUCED, "napalm_armeDureeVol_hover"),
			new UpgradeInfo("Napalm Increased Load", EUpgradeType.E_AMMO_IMPROVED, "napalm_armeNapalmPlus_hover"),
			new UpgradeInfo("Wider Shot", EUpgradeType.E_WIDER_SHOT, "napalm_armeLargeurTraine_hover")),
		new WeaponInfo("machinegun",
			new UpgradeInfo("Piercing Bullets", EUpgradeType.E_PIERCING_BULLETS, "mg_canon_balle"),
			new UpgradeInfo("Ammo Improved", EUpgradeType.E_AMMO_IMPROVED, "mg_armeBalle_hover"),
			new UpgradeInfo("Shot Density Increased", EUpgradeType.E_SHOT_DENSITY_IMPROVED, "mg_armeBalleCadenceTir_hover")),
		new WeaponInfo("simpleRifle", new UpgradeInfo("To knock!", EUpgradeType.E_AUTO_FIRE, "")),
		new WeaponInfo("mortar",
						new UpgradeInfo("Explosion Size Improved", EUpgradeType.E_EXPLOSION_SIZE_IMPROVED, "mortier_howitzer_exposionPlus"),
						new UpgradeInfo("Range Improved", EUpgradeType.E_RANGE_IMPROVED, "mortier_howitzer_portee"),
						new UpgradeInfo("Explosive Bullets", EUpgradeType.E_EXPLOSIVE_BULLETS, "mortier_howitzer_puissance")),
		new WeaponInfo("shotgun",
						new UpgradeInfo("To be continued!", EUpgradeType.E_RANGE_IMPROVED, "")),
		new WeaponInfo("grenade",
						new UpgradeInfo("Range Improved", EUpgradeType.E_RANGE_IMPROVED, ""),
						new UpgradeInfo("Damage Improved", EUpgradeType.E_DAMAGE_IMPROVED, ""),
						new UpgradeInfo("Extra Projectiles", EUpgradeType.E_EXTRA_PROJECTILES, "grenade_puissance")),
		new WeaponInfo("flamethrower",
						new UpgradeInfo("Range Improved", EUpgradeType.E_RANGE_IMPROVED, "lance_flamme_portee"),
						new UpgradeInfo("Damage Improved", EUpgradeType.E_DAMAGE_IMPROVED, "lance_flamme_puissance"),
						new UpgradeInfo("Extra Projectiles", EUpgradeType.E_EXTRA_PROJECTILES, "lance_flamme_cadencePlus")),
		new WeaponInfo("bombtrail",
						new UpgradeInfo("Shot Density Increased", EUpgradeType.E_SHOT_DENSITY_IMPROVED, "baC4_duree"),
						new UpgradeInfo("Explosion Size Improved", EUpgradeType.E_EXPLOSION_SIZE_IMPROVED, "baC4_power"),
						new UpgradeInfo("Trail Width Improved", EUpgradeType.E_TRAIL_WIDTH_IMPROVED, "baC4_largeur"))
	};

	/// <summary>
	/// An upgrade is owned when its shop item (as "mortar.E_RANGE_IMPROVED") is owned.
	/// </summary>
	public static bool IsUpgradeOwned(EWeapon eWeapon, EUpgradeType eUpgrade)
	{
		Valbezo.ShopEntry entry;
		// The key comes from UpgradeScreenItemBFF.UpgradeShopName. A missing key, an entry that is
		// not a ShopItem, or an owned count of 0 all give false.
		return Valbezo.Shop.kShopData.TryGetValue(UpgradeScreenItemBFF.UpgradeShopName(eWeapon, eUpgrade), out entry)
			&& entry is Valbezo.ShopItem && ((Valbezo.ShopItem)entry).OwnedCount > 0;
	}

	/// <summary>
	/// Static and shared by every weapon: only the first Awake that finds it null fills it, and
	/// later weapons reuse it.
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor;
	
	/// <summary>
	/// True while OnStartExitInGameScene is subscribed. The exit handler clears it after removing
	/// itself, so OnDestroy does not remove the handler a second time.
	/// </summary>
	private bool _registeredOnExitScene;
	
	/// <summary>
	/// Static, so a single listener hears every weapon. It receives the Type of the weapon whose
	/// magazine reported a used bullet.
	/// </summary>
	public static event Action<EWeapon> weaponUsedAmmo;

	/// <summary>
	/// Raised when the scene starts to exit; the families stop their effects on it.
	/// </summary>
	protected event Action OnExitScene;

	/// <summary>
	/// Hittables the weapon's detections must skip; the detections share this list.
	/// </summary>
	protected List<Hittable> rejectedHittables = new List<Hittable>();

	/// <summary>
	/// The controller whose gesture events the weapon listens to while its inputs are on.
	/// </summary>
	protected InGameInputController _inputController;

	/// <summary>
	/// The ground point under the gesture, at the distance the cursor's ground raycast found.
	/// </summary>
	protected static Vector3 GesturePointOnGround()
	{
		// Casts a ray from the main camera through the gesture's screen position and takes the
		// point on it at the distance of the cursor's last ground hit.
		return Camera.main.ScreenPointToRay(InputManager.Instance.GesturePosition).GetPoint(InGameCursor.Instance.RaycastedGroundDistance);
	}

	protected Transform cachedTransform
	{
		get
		{
			return transform;
		}
	}
	/// <summary>
	/// Switches the input manager's global state between game input and no input; the weapons' own
	/// gesture subscriptions are left as they are.
	/// </summary>
	public static void EnableInputs(bool enable)
	{
		if (enable)
			InputManager.Instance.inputState.MoveToState(InputState.GAMEINPUT);
		else
			InputManager.Instance.inputState.MoveToState(InputState.NOINPUT);
	}

	protected virtual void ExtraOnDestroy() { }
	
	private void OnDestroy()
	{
		if (_registeredOnExitScene)
		{
			InGameScene.StartExitInGameSceneEvent -= OnStartExitInGameScene;
		}

        // While the scene is not ready, this weapon may still be waiting on SceneIsReadyEvent.
        // Removing a handler that was never added, or that already removed itself, does nothing.
        if (!InGameScene.IsSceneReady)
        {
            InGameScene.SceneIsReadyEvent -= EnableInputsAtSceneIsReady;
        }
		
		ExtraOnDestroy();
	}

	public abstract EWeapon Type { get; }
	public abstract AbstractMagazine Magazine { get; }	
	public virtual void Upgrade(EUpgradeType eUpgrade)
	{
	}
	public abstract void EnableInput(bool enable);
	
	/// <summary>
	/// The scene accessor must exist here. If the scene is already ready, inputs are enabled at once.
	/// </summary>
	private void Awake()
	{
		// InGameScene accessor reference
		if (_accessor == null)
			_accessor = InGameScene.Instance.accessor;

		InGameScene.StartExitInGameSceneEvent += OnStartExitInGameScene;
		_registeredOnExitScene = true;
		// Magazine is read here in Awake, so a subclass's property must already return its
		// magazine, as the serialized one in WeaponParabolicExplosive does.
		Magazine.BulletHasBeenUsed += OnBulletHasBeenUsed;

		// ask to enable inputs on scene ready
		if (!InGameScene.IsSceneReady)
			InGameScene.SceneIsReadyEvent += EnableInputsAtSceneIsReady;
		else
			EnableInput(true);
	}

	/// <summary>
	/// Runs once: it unsubscribes itself before turning the inputs on.
	/// </summary>
	private void EnableInputsAtSceneIsReady()
	{
		InGameScene.SceneIsReadyEvent -= EnableInputsAtSceneIsReady;
		EnableInput(true);
	}

	/// <summary>
	/// Inputs go off before subclasses clear their effects through OnExitScene. The handler then
	/// removes itself, so OnDestroy skips it.
	/// </summary>
	private void OnStartExitInGameScene()
	{
		EnableInput(false);
		if (OnExitScene != null)
			OnExitScene();
		InGameScene.StartExitInGameSceneEvent -= OnStartExitInGameScene;
		_registeredOnExitScene = false;
	}

	/// <summary>
	/// Shows the NO_AMMO, OUT_OF_RANGE or WEAK_SIGNAL feedback at position.
	/// </summary>
	protected void DisplayFeedback(FXManager.powerType feedbackType, Vector3 position)
	{
		// With no feedback instance in the scene nothing is shown. Every type other than NO_AMMO,
		// including OUT_OF_RANGE and WEAK_SIGNAL, shows the no-visibility feedback.
		NoShootFeedback feedback = InGameScene.Instance.NoShootFeedbackInstance;
		if (feedback == null)
			return;
		if (feedbackType == FXManager.powerType.NO_AMMO)
			feedback.ShowNoAmmo(position);
		else
			feedback.ShowNoVisibility(position);
	}

	private void OnBulletHasBeenUsed()
	{
		if (weaponUsedAmmo != null)
			weaponUsedAmmo(this.Type);
	}
}
