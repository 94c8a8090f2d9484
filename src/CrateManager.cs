using System;
using UnityEngine;

/// <summary>
/// Scene manager of the crates, registered in InGameScene.
/// </summary>
public class CrateManager : MonoBehaviour
{
	void Awake()
	{
		InGameScene.Instance.CrateManagerInstance = this;
	}

	/// <summary>
	/// Drops a crate of the given id (e.g. "crate_heal") and returns it.
	/// </summary>
	public GameObject Spawn(string crateId, Hittable.EKind eKind)
	{
		return (GameObject)Instantiate(Resources.Load(crateId));
	}

	/// <summary>
	/// Also drops the crate of a CratePattern (by name), as a loot drop does.
	/// </summary>
	public void AlsoSpawnBonusFromPattern(string patternName)
	{
		Spawn(patternName, Hittable.EKind.E_KIND_ENVIRONMENT);
	}
}
