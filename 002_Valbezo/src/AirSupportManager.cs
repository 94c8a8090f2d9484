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
		GameObject crate = InGameScene.Instance.CrateManagerInstance.Spawn(_suppliesCratePattern.name, Hittable.EKind.E_KIND_ENVIRONMENT);
		crate.transform.position = RandomDropPosition(AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_CRATES);
	}
}
