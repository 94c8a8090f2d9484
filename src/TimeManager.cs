/*
 * Exposes Unity's global time scale, read-only here, through a static instance registered in
 * Awake.
 */
using UnityEngine;

/// <summary>
/// The game's time scale.
/// </summary>
public class TimeManager : MonoBehaviour
{
	private static TimeManager _instance = null;

	public static TimeManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public float GameTimeScale
	{
		get
		{
			return Time.timeScale;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
