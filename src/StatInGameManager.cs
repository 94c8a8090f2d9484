using UnityEngine;

/// <summary>
/// Statistics counted during a mission.
/// </summary>
public class StatInGameManager : MonoBehaviour
{
	private static StatInGameManager _instance = null;

	public int shotCpt;

	public static StatInGameManager getInstance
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
