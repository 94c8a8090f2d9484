using UnityEngine;
using System;
using System.Collections.Generic;

public class BooleanTriggerAreaDetection : MonoBehaviour
{
	private Collider _collider;
	/// <summary>
	/// Tracks hittables inside the area, so one with several colliders subscribes to its death
	/// event only once.
	/// </summary>
	private HashSet<Hittable> _alreadyHitHittables;

	/// <summary>
	/// Raised once per detection, when it is done.
	/// </summary>
	public event Action<BooleanTriggerAreaDetection> DetectionDone;

	/// <summary>
	/// True when the detection reached the end of its range without finding anything.
	/// </summary>
	public bool MaxDistanceReached;

	/// <summary>
	/// Objects blocking the view in the area, the nearest first.
	/// </summary>
	public List<GameObject> _bgoBlockers = new List<GameObject>();

	/// <summary>
	/// The hittable of the area nearest to the owner.
	/// </summary>
	public Hittable objectNextToOwner
	{
		get
		{
			Hittable nearest = null;
			float nearestDistance = Mathf.Infinity;
			foreach (Hittable hittable in _alreadyHitHittables)
			{
				float distance = (hittable.cachedTransform.position - transform.position).sqrMagnitude;
				if (distance < nearestDistance)
				{
					nearest = hittable;
					nearestDistance = distance;
				}
			}
			return nearest;
		}
	}

	/// <summary>
	/// The frame of the running detection's start; -1 when none runs. The area fills on the next frame.
	/// </summary>
	private int _detectionStartFrame = -1;

	void Awake()
	{
		_collider = GetComponent<Collider>();
		_alreadyHitHittables = new HashSet<Hittable>();
	}

	public void StartDetection()
	{
		_collider.enabled = true;
		_detectionStartFrame = Time.frameCount;
	}

	void Update()
	{
		if (_detectionStartFrame >= 0 && Time.frameCount > _detectionStartFrame)
		{
			_detectionStartFrame = -1;
			MaxDistanceReached = _alreadyHitHittables.Count == 0;
			if (DetectionDone != null)
			{
				DetectionDone(this);
			}
		}
	}

	public void MoveCollider(Vector3 position)
	{
		transform.position = position;
	}

	public void StopDetection()
	{
		_collider.enabled = false;

		// Clears the tracked set and its death registrations, so the next StartDetection begins empty.
		foreach (Hittable hittable in _alreadyHitHittables)
		{
			if (hittable)
				hittable.eventOnObjectDie.Unregister(HittableHasDied);
		}
		_alreadyHitHittables.Clear();
	}

	void OnTriggerEnter(Collider collider)
	{
		Hittable newlyHitHittable = DamageableExposer.Instance.GetHittableFromCollider(collider);
		if (null != newlyHitHittable)
		{
			// A hittable with several colliders is added once, and the first of its colliders to
			// exit removes it.
			if(false == _alreadyHitHittables.Contains(newlyHitHittable))
			{
				_alreadyHitHittables.Add(newlyHitHittable);

				newlyHitHittable.eventOnObjectDie.Register(HittableHasDied);
			}
		}
	}

	void OnTriggerExit(Collider collider)
	{
		Hittable exitedHittable = DamageableExposer.Instance.GetHittableFromCollider(collider);
		if (null != exitedHittable)
		{
			if(_alreadyHitHittables.Contains(exitedHittable))
			{
				exitedHittable.eventOnObjectDie.Unregister(HittableHasDied);

				_alreadyHitHittables.Remove(exitedHittable);
			}
		}
	}

	void HittableHasDied(Hittable alreadyHitHittable)
	{
		if (_alreadyHitHittables.Contains(alreadyHitHittable))
		{
			_alreadyHitHittables.Remove(alreadyHitHittable);
		}
	}

}
