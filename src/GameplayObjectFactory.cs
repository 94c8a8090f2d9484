using UnityEngine;

public class GameplayObjectFactory : MonoBehaviour
{
	/// <summary>
	/// True while the bomb power grid is shown.
	/// </summary>
	public static bool _isBombPowerGrid = false;
}
