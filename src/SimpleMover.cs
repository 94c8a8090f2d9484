using System;
using UnityEngine;

/// <summary>
/// Moves its object over time (a dead body sinking out of sight).
/// </summary>
public class SimpleMover : MonoBehaviour
{
	private Vector3 _destination;
	private float _speed;
	private bool _moving;
	private Action<GameObject> _onArrival;

	/// <summary>
	/// Moves toward destination at speed (units a second), then calls onArrival with this object.
	/// </summary>
	public void MoveTo(Vector3 destination, float speed, Action<GameObject> onArrival)
	{
		_destination = destination;
		_speed = speed;
		_onArrival = onArrival;
		_moving = true;
	}

	void Update()
	{
		if (!_moving)
		{
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, _destination, _speed * Time.deltaTime);
		if (transform.position == _destination)
		{
			_moving = false;
			if (_onArrival != null)
			{
				_onArrival(gameObject);
			}
		}
	}
}
