using UnityEngine;

/// <summary>
/// Asset describing a kind of crate and the reward it gives.
/// </summary>
public class CratePattern : ScriptableObject
{
	public enum CrateCategory
	{
		CATEGORY_ACTION
	}

	public enum ERewardType
	{
		E_MONEY,
		E_HEALTH,
		E_AMMO,
		E_WAR_GOODY
	}
}
