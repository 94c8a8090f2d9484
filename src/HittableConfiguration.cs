using UnityEngine;

/// <summary>
/// Hittable settings carried by a weapon object.
/// </summary>
public class HittableConfiguration : MonoBehaviour
{
	/// <summary>
	/// Follows the weapon's input state.
	/// </summary>
	public bool synchronizeWithOutPower;
}
