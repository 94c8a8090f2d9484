using System;
using UnityEngine;

/// <summary>
/// A destructible scene object (a bridge) summoned by the bunker; its Hittable takes the hits.
/// </summary>
public class DestroyableObjects : MonoBehaviour
{
	private Action _moveToFinished;
	private bool _hasAppeared;

	/// <summary>
	/// A handler added once the bridge has appeared is told at once.
	/// </summary>
	public event Action OnMoveToFinishedEvent
	{
		add
		{
			if (_hasAppeared)
				value();
			else
				_moveToFinished += value;
		}
		remove
		{
			_moveToFinished -= value;
		}
	}

	/// <summary>
	/// Summons a bridge at the position with the size; the float is the time it takes to appear.
	/// </summary>
	public DestroyableObjects summonBridge(Vector2 position, Vector2 size, float duration)
	{
		transform.position = new Vector3(position.x, transform.position.y, position.y);
		transform.localScale = new Vector3(size.x, transform.localScale.y, size.y);
		gameObject.SetActive(true);
		Invoke("BridgeHasAppeared", duration);
		return this;
	}

	private void BridgeHasAppeared()
	{
		_hasAppeared = true;
		if (_moveToFinished != null)
		{
			_moveToFinished();
		}
	}
}
