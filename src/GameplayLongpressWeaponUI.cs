using UnityEngine;
using System;

/// <summary>
/// Popup naming the weapon a long press loads, shown at the finger.
/// </summary>
public class GameplayLongpressWeaponUI : MonoBehaviour
{
	private static GameplayLongpressWeaponUI _instance = null;

	#region fields initialized in editor
	[SerializeField]
	private GameObject _popup;

	[SerializeField]
	private UILabel _weaponNameLabel;

	[SerializeField]
	private UILabel _secondWeaponNameLabel;
	#endregion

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
		ShowLongpress(weaponName, null, position);
	}

	/// <summary>
	/// The popup is placed at the finger, in the UI root's pixel space centred on the screen.
	/// </summary>
	public void ShowLongpress(string weaponName, string secondWeaponName, Vector2 position)
	{
		_weaponNameLabel.text = weaponName;
		_secondWeaponNameLabel.text = secondWeaponName ?? "";
		_secondWeaponNameLabel.gameObject.SetActive(secondWeaponName != null);
		_popup.transform.localPosition = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, 0f);
		_popup.SetActive(true);
	}

	public void HideLongpress()
	{
		_popup.SetActive(false);
	}
}
