using UnityEngine;

/// <summary>
/// Explanation shown for the napalm rescue; destroyed when the scene exits.
/// </summary>
public class NapalmRescueExplainationController : MonoBehaviour
{
	private static NapalmRescueExplainationController _instance = null;

	private void Awake()
	{
		_instance = this;
	}

	public static void DestroyInstance()
	{
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
			_instance = null;
		}
	}
}
