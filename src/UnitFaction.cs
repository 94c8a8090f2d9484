using UnityEngine;

/// <summary>
/// The player's faction unit.
/// </summary>
public class UnitFaction : MonoBehaviour
{
	private static UnitFaction _instance = null;

	public static UnitFaction getInstance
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
