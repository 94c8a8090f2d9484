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
}
