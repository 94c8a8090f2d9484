using System;
using UnityEngine;

/// <summary>
/// Pool whose instances are handed out in order.
/// </summary>
[Serializable]
public class OrderedPoolWrapper
{
	public GameObject prefab;

	private Pool _pool;

	public void Init(Action<GameObject> onInstanceCreated)
	{
		_pool = new GameObject(prefab.name + "Pool").AddComponent<Pool>();
		_pool.prefab = prefab;
		_pool.RandomUse = false;
		_pool.onInstanceCreated = onInstanceCreated;
	}
}
