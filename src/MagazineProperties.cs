/*
 * Shell counts for a magazine: setting maxShells raises maxBulletCountChanged, while setting
 * currentNbShells or calling Reload raises bulletCountChanged, each passing the current and max
 * counts.
 */
using UnityEngine;
using System;

[Serializable]
public class MagazineProperties
{
	public delegate void BulletCountChanged(int currentNbShell, int maxNbShell);
	public event BulletCountChanged bulletCountChanged;
	public event BulletCountChanged maxBulletCountChanged;
	
	[SerializeField]
	private int _maxShells;
	private int _currentNbShells;
	
	void BulletCountChangedEvent()
	{
		if(bulletCountChanged != null)
		{
			bulletCountChanged(_currentNbShells, _maxShells);
		}
	}
	void MaxBulletCountChangedEvent()
	{
		if(maxBulletCountChanged != null)
		{
			maxBulletCountChanged(_currentNbShells, _maxShells);
		}
	}

	public int maxShells
	{
		get
		{
			return _maxShells;
		}
		set
		{
			_maxShells = value;
			MaxBulletCountChangedEvent();
		}
	}
	public int currentNbShells
	{
		get
		{
			return _currentNbShells;
		}
		set
		{
			_currentNbShells = value;
			BulletCountChangedEvent();
		}
	}

	public bool IsLoaded()
	{
		return _currentNbShells >= _maxShells;
	}

	/// <summary>
	/// Fills to the maximum and notifies listeners: with max 6 and 2 left, listeners receive (6,
	/// 6).
	/// </summary>
	public void Reload()
	{
		_currentNbShells = _maxShells;
		BulletCountChangedEvent();
	}
}
