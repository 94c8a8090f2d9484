using UnityEngine;

public static class GameHelper
{
	/// <summary>
	/// The ray a throw takes toward the walls from a screen position.
	/// </summary>
	public static Ray GetThrowWallRay(Vector2 screenPosition)
	{
		return Camera.main.ScreenPointToRay(screenPosition);
	}
}
