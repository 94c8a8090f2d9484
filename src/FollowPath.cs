using System;
using UnityEngine;

/// <summary>
/// Moves its object along a path (a dropped crate, a tank); OnMoveToFinishedEvent tells when it
/// has arrived.
/// </summary>
public class FollowPath : MonoBehaviour
{
	[SerializeField]
	private Vector3[] _path = new Vector3[0];
	[SerializeField]
	private float _speed = 1f;

	private int _nextPoint;
	private Action _moveToFinished;

	/// <summary>
	/// A handler added once the object has arrived is told at once.
	/// </summary>
	public event Action OnMoveToFinishedEvent
	{
		add
		{
			if (_nextPoint >= _path.Length)
				value();
			else
				_moveToFinished += value;
		}
		remove
		{
			_moveToFinished -= value;
		}
	}

	void Update()
	{
		if (_nextPoint >= _path.Length)
			return;
		transform.position = Vector3.MoveTowards(transform.position, _path[_nextPoint], _speed * Time.deltaTime);
		if (transform.position == _path[_nextPoint] && ++_nextPoint == _path.Length && _moveToFinished != null)
			_moveToFinished();
	}
}
