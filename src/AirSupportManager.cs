using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene manager of the air-support drops, registered in InGameScene.
/// </summary>
public class AirSupportManager : MonoBehaviour
{
	public enum EDropType
	{
		AIR_SUPPORT_SUPPLIES,
		AIR_SUPPORT_FIELD_REPAIR,
		AIR_SUPPORT_AMMO,
		AIR_SUPPORT_AREA_BOMBING,
		AIR_SUPPORT_INCENDIARY_BOMBING
	}

	/// <summary>
	/// The crate a supplies drop brings, loaded by the pattern's name as a loot crate is.
	/// </summary>
	[SerializeField]
	private CratePattern _suppliesCratePattern;
	[SerializeField]
	private CratePattern _fieldRepairCratePattern;
	[SerializeField]
	private CratePattern _ammoCratePattern;

	/// <summary>
	/// A bombing drops _bombsNumber bombs on the bomb zones: an area bomb's detection hits what it
	/// holds with _bombDamage; an incendiary bomb burns what stands in it for _burningTime, a tick
	/// every _burningTickInterval.
	/// </summary>
	[SerializeField]
	private int _bombsNumber;
	[SerializeField]
	private TriggersAreaDetection _areaBombPrefab;
	[SerializeField]
	private DamageProperties _bombDamage;
	[SerializeField]
	private DotTriggersAreaEffect _incendiaryBombPrefab;
	[SerializeField]
	private float _burningTime;
	[SerializeField]
	private float _burningTickInterval;

	private Dictionary<AirSupportDropZone.EDropZoneType, List<AirSupportDropZone>> _dropZones = new Dictionary<AirSupportDropZone.EDropZoneType, List<AirSupportDropZone>>();

	void Awake()
	{
		InGameScene.Instance.AirSupportManagerInstance = this;
	}

	public void RegisterDropZone(AirSupportDropZone zone)
	{
		if (!_dropZones.ContainsKey(zone.dropZoneType))
		{
			_dropZones[zone.dropZoneType] = new List<AirSupportDropZone>();
		}
		_dropZones[zone.dropZoneType].Add(zone);
	}

	/// <summary>
	/// A random point of a zone of the type, each zone drawn in proportion to its weighted surface.
	/// </summary>
	public Vector3 RandomDropPosition(AirSupportDropZone.EDropZoneType type)
	{
		List<AirSupportDropZone> zones = _dropZones[type];
		float total = 0f;
		foreach (AirSupportDropZone zone in zones)
		{
			total += zone.calculatedWeightedSurface;
		}
		float pick = Random.Range(0f, total);
		AirSupportDropZone picked = zones[zones.Count - 1];
		foreach (AirSupportDropZone zone in zones)
		{
			pick -= zone.calculatedWeightedSurface;
			if (pick <= 0f)
			{
				picked = zone;
				break;
			}
		}
		return picked.transform.TransformPoint(new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f)));
	}

	/// <summary>
	/// Drops the supplies of an air support at a random point of the crate zones.
	/// </summary>
	public void DropSupplies()
	{
		DropCrate(_suppliesCratePattern);
	}

	private void DropCrate(CratePattern pattern)
	{
		GameObject crate = InGameScene.Instance.CrateManagerInstance.Spawn(pattern.name, Hittable.EKind.E_KIND_ENVIRONMENT);
		crate.transform.position = RandomDropPosition(AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_CRATES);
	}

	/// <summary>
	/// The air support of the type: its crate on the crate zones, or its bombs on the bomb zones.
	/// </summary>
	public void CallAirSupport(EDropType type)
	{
		switch (type)
		{
		case EDropType.AIR_SUPPORT_FIELD_REPAIR:
			DropCrate(_fieldRepairCratePattern);
			break;
		case EDropType.AIR_SUPPORT_AMMO:
			DropCrate(_ammoCratePattern);
			break;
		case EDropType.AIR_SUPPORT_AREA_BOMBING:
		case EDropType.AIR_SUPPORT_INCENDIARY_BOMBING:
			for (int i = 0; i < _bombsNumber; i++)
			{
				DropBomb(type == EDropType.AIR_SUPPORT_INCENDIARY_BOMBING);
			}
			break;
		default:
			DropSupplies();
			break;
		}
	}

	private void DropBomb(bool incendiary)
	{
		Vector3 position = RandomDropPosition(AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_BOMBS);
		if (incendiary)
		{
			DotTriggersAreaEffect fire = (DotTriggersAreaEffect)Instantiate(_incendiaryBombPrefab, position, Quaternion.identity);
			fire.BurningTime = _burningTime;
			fire.DotEffectInterval = _burningTickInterval;
			fire.end += Destroy;
			fire.StartAreaEffect();
			return;
		}
		TriggersAreaDetection blast = (TriggersAreaDetection)Instantiate(_areaBombPrefab, position, Quaternion.identity);
		blast.detectionDoneEvent += sender => Destroy(sender.gameObject);
		blast.StartDetection(_bombDamage);
	}
}
