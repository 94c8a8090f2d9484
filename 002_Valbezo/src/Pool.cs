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

	/// <summary>
	/// Called on each instance handed out, after it is active again.
	/// </summary>
	public Action<GameObject> onInstanceTaken;

	private readonly System.Collections.Generic.List<GameObject> _instances = new System.Collections.Generic.List<GameObject>();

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
	/// An inactive instance (a new one when all are in use), made active.
	/// </summary>
	public GameObject ObjectFromPool()
	{
		GameObject go = _instances.Find(instance => !instance.activeSelf);
		if (go == null)
		{
			go = Instantiate();
		}
		go.SetActive(true);
		if (onInstanceTaken != null)
		{
			onInstanceTaken(go);
		}
		return go;
	}

	public GameObject ObjectFromPool(string childName)
	{
		throw new NotImplementedException();
	}

	public bool ObjectBackToPool(GameObject go)
	{
		go.SetActive(false);
		return true;
	}

	/// <summary>
	/// A new inactive instance of the prefab, kept by the pool.
	/// </summary>
	public GameObject Instantiate()
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.SetActive(false);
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
	/// Takes every instance back.
	/// </summary>
	public void Repool()
	{
		foreach (GameObject go in _instances)
		{
			ObjectBackToPool(go);
		}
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
