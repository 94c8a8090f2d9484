/*
 * Holds the weapon window's editor-set item and tutorial prefabs; after Awake, Instance gives the
 * window and the static DedeLaBraise gives the item.
 */
using UnityEngine;
using System;

/// <summary>
/// The weapon window: it holds the temporary DedeLaBraise weapon and opens its tutorials.
/// </summary>
public class WindowControlWeapon : MonoBehaviour
{
	private static WindowControlWeapon _instance = null;

	public static WeaponWheelData.WeaponItem DedeLaBraise;

	#region fields initialized in editor
	[SerializeField]
	private WeaponWheelData.WeaponItem _dedeLaBraise;

	[SerializeField]
	private TutoDedeLaBraise _tutoDedeLaBraisePrefab;

	[SerializeField]
	private TutoGoodBy _tutoGoodByPrefab;
	#endregion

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
		// Both statics stay null until Awake runs, and if two windows exist, the last one to wake
		// wins.
		DedeLaBraise = _dedeLaBraise;
	}

	public void OpenDedeLaBraiseTuto()
	{
		Instantiate(_tutoDedeLaBraisePrefab);
	}

	public void OpenGoodByTuto()
	{
		Instantiate(_tutoGoodByPrefab);
	}
}
