using System;
using System.Collections.Generic;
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

	/// <summary>
	/// Called on each instance handed out, once it is active again.
	/// </summary>
	public Action<GameObject> onInstanceTaken;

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

	/// <summary>
	/// Every instance the pool made; the inactive ones are free to hand out.
	/// </summary>
	private List<GameObject> _instances = new List<GameObject>();

	public GameObject ObjectFromPool()
	{
		List<GameObject> free = _instances.FindAll(go => go != null && !go.activeSelf);
		GameObject instance = free.Count == 0 ? Instantiate() : free[_randomUse ? UnityEngine.Random.Range(0, free.Count) : 0];
		instance.SetActive(true);
		if (onInstanceTaken != null)
		{
			onInstanceTaken(instance);
		}
		return instance;
	}

	/// <summary>
	/// Takes an instance and returns its child of that name.
	/// </summary>
	public GameObject ObjectFromPool(string childName)
	{
		return ObjectFromPool().transform.Find(childName).gameObject;
	}

	/// <summary>
	/// False when the object is not one of this pool's instances.
	/// </summary>
	public bool ObjectBackToPool(GameObject go)
	{
		if (!_instances.Contains(go))
		{
			return false;
		}
		if (disposeCondition != null)
		{
			disposeCondition(go);
		}
		else
		{
			go.SetActive(false);
		}
		return true;
	}

	/// <summary>
	/// A new, inactive instance of the prefab under instancePool (or the pool).
	/// </summary>
	public GameObject Instantiate()
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = instancePool != null ? instancePool.transform : transform;
		go.SetActive(false);
		AutoDisposablePooledObject disposable = go.GetComponentInChildren<AutoDisposablePooledObject>(true);
		if (disposable != null)
		{
			disposable.ThePool = this;
		}
		_instances.Add(go);
		if (onInstanceCreated != null)
		{
			onInstanceCreated(go);
		}
		if (_instances.Count == 1 && firstInstanceCreated != null)
		{
			firstInstanceCreated(go);
		}
		return go;
	}

	/// <summary>
	/// Forgets the instances and destroys the free ones; those in use live on, and new ones are made
	/// (with the current onInstanceCreated).
	/// </summary>
	public void Repool()
	{
		foreach (GameObject go in _instances)
		{
			if (go != null && !go.activeSelf)
			{
				Destroy(go);
			}
		}
		_instances.Clear();
	}

	public void DisplayFromPool()
	{
		pooled = ObjectFromPool();
	}

	/// <summary>
	/// Destroys the pool with the instances it holds.
	/// </summary>
	public void Destroy()
	{
		foreach (GameObject go in _instances)
		{
			Destroy(go);
		}
		_instances.Clear();
		Destroy(this);
	}
}
