using UnityEngine;

/// <summary>
/// The daily missions; weapon missions name the inventory item they grant.
/// </summary>
public class DailyMissionManager : MonoBehaviour
{
	[System.Serializable]
	public class DailyWeaponMission
	{
		public string inGameLabel;
	}

	private static DailyMissionManager _instance = null;

	public DailyWeaponMission[] dailyWeaponMissions = new DailyWeaponMission[0];

	public static DailyMissionManager getInstance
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
