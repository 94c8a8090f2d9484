using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Use the trigger collider to detect what gameobject with hittables comes in the area. 
/// Disable when it has stopped listening. Use the end delegate to free resources.
/// </summary>
public class ContinuousTriggerAreaDetection : MonoBehaviour
{
	private Action<Hittable> _hittableHasCollidedCallback;
	private Collider _collider;
	/// <summary>
	/// Hittables already reported during the current detection. StopDetection clears it.
	/// </summary>
	private HashSet<Hittable> _alreadyHitHittables;

	/// <summary>
	/// Suscribe feature receiver when player needs to
	/// </summary>
	public event Action<Hittable> hittableHasCollidedEvent;

	void Awake()
	{
		_collider = GetComponent<Collider>();
		_alreadyHitHittables = new HashSet<Hittable>();
	}

	/// <summary>
	/// On starting power effect, tells it is doing something good.
	/// </summary>
	/// <param name="hittableHasCollidedCallback"></param>
	public void StartDetection(Action<Hittable> hittableHasCollidedCallback)
	{
		_collider.enabled = true;
        // The body is dynamic only while detecting. The first new hit and StopDetection make it
        // kinematic again.
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().isKinematic = false;
        _hittableHasCollidedCallback = hittableHasCollidedCallback;
	}

	/// <summary>
	/// When power effect has ended (time, duration, something else)
	/// </summary>
	public void StopDetection()
	{
		if (_collider != null)
			_collider.enabled = false;
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().isKinematic = true;

        // Null checks let StopDetection run even before Awake has set these fields.
        if (_alreadyHitHittables != null)
        {
            foreach (Hittable hittable in _alreadyHitHittables)
            {
                // The Unity null check skips hittables destroyed while inside the area.
                if (hittable)
                    hittable.eventOnObjectDie.Unregister(HittableHasDied);
            }
            _alreadyHitHittables.Clear();
        }

        if(null != hittableHasCollidedEvent)
        {
            // Dropping the event removes every subscriber, so listeners must subscribe again after
            // each stop.
            hittableHasCollidedEvent = null;
        }
    }

    /// <summary>
    /// Callback method for the physics listener of stuff entering in the area
    /// </summary>
    /// <param name="collider"></param>
	void OnTriggerEnter(Collider collider)
	{
		Hittable newlyHitHittable = DamageableExposer.Instance.GetHittableFromCollider(collider);
		if (null != newlyHitHittable)
		{
			// Each hittable is reported once per detection, however many colliders it has or
			// however often it re-enters.
			if(false == _alreadyHitHittables.Contains(newlyHitHittable))
			{
                _alreadyHitHittables.Add(newlyHitHittable);

                // The first new hit freezes the body by making it kinematic.
                if (GetComponent<Rigidbody>())
                    GetComponent<Rigidbody>().isKinematic = true;

				newlyHitHittable.eventOnObjectDie.Register(HittableHasDied);

                if (null != hittableHasCollidedEvent)
				{
					hittableHasCollidedEvent(newlyHitHittable);
				}
				if (null != _hittableHasCollidedCallback)
				{
					_hittableHasCollidedCallback(newlyHitHittable);
				}
            }
		}
	}

	/// <summary>
	/// Hittable is already in the area, we can't wait for the MoveHitPoints
	/// </summary>
	/// <param name="alreadyHitHittable"></param>
	void HittableHasDied(Hittable alreadyHitHittable)
	{
        if(null != alreadyHitHittable)
        {
            if (_alreadyHitHittables.Contains(alreadyHitHittable))
            {
                // After death removes it, the same hittable entering again is reported again.
                _alreadyHitHittables.Remove(alreadyHitHittable);
            }
        }
    }

    void OnCollisionWithHittable(Hittable newlyHitHittable)
    {
        // Terrain and WindowControlBomb are never reported. Other hittables follow the same
        // once-only path as OnTriggerEnter.
        if (newlyHitHittable is Terrain || newlyHitHittable is WindowControlBomb)
        {
            return;
        }
        if (_alreadyHitHittables.Contains(newlyHitHittable) == false)
        {
            _alreadyHitHittables.Add(newlyHitHittable);

            if (GetComponent<Rigidbody>())
                GetComponent<Rigidbody>().isKinematic = true;

            newlyHitHittable.eventOnObjectDie.Register(HittableHasDied);

            if (null != hittableHasCollidedEvent)
            {
                hittableHasCollidedEvent(newlyHitHittable);
            }
            if (null != _hittableHasCollidedCallback)
            {
                _hittableHasCollidedCallback(newlyHitHittable);
            }
        }
    }
}
