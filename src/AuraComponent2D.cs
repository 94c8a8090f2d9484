using UnityEngine;
using System;

/// <summary>
/// Flies a bullet from a start point to its destination and reports the arrival.
/// </summary>
public class AuraComponent2D : MonoBehaviour
{
	public GameObject destination;

	/// <summary>
	/// False: the bullet flies straight to the end point instead of following its target.
	/// </summary>
	public bool dynamicTrajectory = true;

	public event Action<GameObject> PositionHasArrived;

	private bool _flying = false;
	private Vector3 _end;

	public void StartAnim(Vector3 start, Vector3 end)
	{
		transform.position = start;
		StartAnim(end);
	}

	/// <summary>
	/// Flies from where the bullet is, at the scene's bullet speed.
	/// </summary>
	public void StartAnim(Vector3 end)
	{
		_end = end;
		_flying = true;
	}

	private void Update()
	{
		if (!_flying)
		{
			return;
		}
		Vector3 target = (dynamicTrajectory && destination != null) ? destination.transform.position : _end;
		transform.position = Vector3.MoveTowards(transform.position, target, GameDataManager.Instance.BulletSpeed * Time.deltaTime);
		if (transform.position == target)
		{
			_flying = false;
			if (PositionHasArrived != null)
			{
				PositionHasArrived(gameObject);
			}
		}
	}
}
