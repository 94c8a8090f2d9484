using UnityEngine;

/// <summary>
/// Scene object under which fired bullets are parented.
/// </summary>
public class BulletManager : MonoBehaviour
{
	private static BulletManager _instance = null;

	public static BulletManager getInstance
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
