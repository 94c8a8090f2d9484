/*
 * Serves the map scale and bullet speed set in the Inspector through a static instance that each
 * Awake points at the waking component.
 */
using UnityEngine;

/// <summary>
/// Scene-wide gameplay data: map scale and bullet speed.
/// </summary>
public class GameDataManager : MonoBehaviour
{
	[SerializeField]
	private float _mapScale = 1.0f;

	[SerializeField]
	private float _bulletSpeed;

	private static GameDataManager _instance = null;

	/// <summary>
	/// Null until a GameDataManager has run Awake.
	/// </summary>
	public static GameDataManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public float MapScale
	{
		get
		{
			return _mapScale;
		}
	}

	public float BulletSpeed
	{
		get
		{
			return _bulletSpeed;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
