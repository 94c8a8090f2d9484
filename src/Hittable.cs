using System;
using UnityEngine;

/// <summary>
/// Base of everything a weapon can damage: characters, practice targets and props.
/// </summary>
public class Hittable : MonoBehaviour
{
	public enum EKind
	{
		E_KIND_ENEMY,
		E_KIND_ENVIRONMENT
	}

	#region fields initialized in editor
	[SerializeField]
	protected Collider _touchable;

	/// <summary>
	/// Where effects stick on the object (sticky fire follows it while it is active).
	/// </summary>
	public GameObject hitPointGameObject;

	/// <summary>
	/// Where bullets aim when they have no animation to follow.
	/// </summary>
	public Transform bulletBorderTransform;

	public HittableProperties HP;

	/// <summary>
	/// Points the player scores when this dies.
	/// </summary>
	public int points;
	#endregion

	protected bool _isDead = false;
	private Transform _cachedTransform;

	public readonly RegistrableEvent<Action<Hittable>> eventOnObjectDie = new RegistrableEvent<Action<Hittable>>();
	public event Action<Hittable> hitPointHasChanged;
	public event Action<Hittable> HitEvent;
	// Told when any hittable dies
	public static event Action<Hittable> onAnyHittableDied;

	public bool IsDead
	{
		get
		{
			return _isDead;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	public int GetCurrentTotalLife()
	{
		return HP.CurrentHitPoints;
	}

	/// <summary>
	/// Takes the damage off the hit points; at 0 the object is dead and SpecificDeath runs once,
	/// otherwise SpecificHit.
	/// </summary>
	public void Hit(DamageProperties damages)
	{
		if (_isDead)
		{
			return;
		}

		HP.Decrease(damages.Amount);
		if (hitPointHasChanged != null)
		{
			hitPointHasChanged(this);
		}
		if (HitEvent != null)
		{
			HitEvent(this);
		}

		if (HP.IsEmpty)
		{
			_isDead = true;
			SpecificDeath(damages);
		}
		else
		{
			SpecificHit(damages);
		}
	}

	public void TakeDamagesAndEarnRewards(DamageProperties damages, Vector3 position)
	{
		Hit(damages);
	}

	/// <summary>
	/// Alive again with full hit points (a pooled object taken back into play).
	/// </summary>
	protected void Revive(int hitPoints)
	{
		_isDead = false;
		HP.SetHitPoints(hitPoints);
	}

	public virtual void SpecificHit(DamageProperties info)
	{
	}

	public virtual void SpecificDeath(DamageProperties info)
	{
	}

	protected void TriggerDeathEvent()
	{
		Action<Hittable> handlers = eventOnObjectDie.Handlers;
		if (handlers != null)
		{
			handlers(this);
		}
		if (onAnyHittableDied != null)
		{
			onAnyHittableDied(this);
		}
	}
}
