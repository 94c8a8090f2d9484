using UnityEngine;

public class PickableObject : MonoBehaviour
{
	/// <summary>
	/// True or false with even odds.
	/// </summary>
	public static bool BooleanRandom()
	{
		return Random.Range(0, 2) == 0;
	}
}
