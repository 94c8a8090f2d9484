using System;
using UnityEngine;

/// <summary>
/// Keeps instances of a prefab to hand out and take back instead of creating and destroying them.
/// </summary>
public class Pool : MonoBehaviour
{
	public GameObject prefab;

	/// <summary>
	/// Parent of the pooled instances.
	/// </summary>
	public GameObject instancePool;

	/// <summary>
	/// The instance last handed out by DisplayFromPool.
	/// </summary>
	public GameObject pooled;

	/// <summary>
	/// Called on each new instance the pool creates.
	/// </summary>
	public Action<GameObject> onInstanceCreated;

	/// <summary>
	/// Asked whether an instance may go back to the pool; null means always.
	/// </summary>
	public Action<GameObject> disposeCondition;

	public event Action<GameObject> firstInstanceCreated;

	private bool _randomUse = true;

	public bool RandomUse
	{
		get
		{
			return _randomUse;
		}
		set
		{
			_randomUse = value;
		}
	}

	/// <summary>
	/// The pool callers customise (its onInstanceCreated); the pool itself.
	/// </summary>
	public Pool customPool
	{
		get
		{
			return this;
		}
	}

	public GameObject ObjectFromPool()
	{
		throw new NotImplementedException();
	}

	public GameObject ObjectFromPool(string childName)
	{
		throw new NotImplementedException();
	}

	public bool ObjectBackToPool(GameObject go)
	{
		throw new NotImplementedException();
	}

	public GameObject Instantiate()
	{
		throw new NotImplementedException();
	}

	public void Repool()
	{
		throw new NotImplementedException();
	}

	public void DisplayFromPool()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Destroys the pool with the instances it holds.
	/// </summary>
	public void Destroy()
	{
		throw new NotImplementedException();
	}
}
