using UnityEngine;
using System;

/// <summary>
/// The weapon window: it holds the temporary DedeLaBraise weapon and opens its tutorials.
/// </summary>
public class WindowControlWeapon : MonoBehaviour
{
	private static WindowControlWeapon _instance = null;

	public static WeaponWheelData.WeaponItem DedeLaBraise;

	public static WindowControlWeapon Instance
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

	public void OpenDedeLaBraiseTuto()
	{
		throw new NotImplementedException();
	}

	public void OpenGoodByTuto()
	{
		throw new NotImplementedException();
	}
}
