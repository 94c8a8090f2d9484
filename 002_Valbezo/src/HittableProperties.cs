using UnityEngine;

/// <summary>
/// Hit points of a hittable or of the bunker (the bunker keeps one for life and one for its shield).
/// </summary>
public class HittableProperties : MonoBehaviour
{
	private int _currentHitPoints;

	public int CurrentHitPoints
	{
		get
		{
			return _currentHitPoints;
		}
	}
}
