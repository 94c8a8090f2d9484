using System;
using UnityEngine;

/// <summary>
/// Pool whose instances are handed out in order.
/// </summary>
[Serializable]
public class OrderedPoolWrapper
{
	public GameObject prefab;

	public void Init(Action<GameObject> onInstanceCreated)
	{
		throw new NotImplementedException();
	}
}
