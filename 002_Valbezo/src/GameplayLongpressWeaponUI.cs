using UnityEngine;
using System;

/// <summary>
/// Popup naming the weapon a long press loads, shown at the finger.
/// </summary>
public class GameplayLongpressWeaponUI : MonoBehaviour
{
	private static GameplayLongpressWeaponUI _instance = null;

	public static GameplayLongpressWeaponUI Instance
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

	public void ShowLongpress(string weaponName, Vector2 position)
	{
		throw new NotImplementedException();
	}

	public void ShowLongpress(string weaponName, string secondWeaponName, Vector2 position)
	{
		throw new NotImplementedException();
	}

	public void HideLongpress()
	{
		throw new NotImplementedException();
	}
}
