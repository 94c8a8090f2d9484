using UnityEngine;
using System;

/// <summary>
/// Projects a texture on a skinned object (the ground) at a target.
/// </summary>
public abstract class AbstractSkinnedTextureProjector : MonoBehaviour
{
	public void InitWithTarget(GameObject skinnedObject, Transform target)
	{
		throw new NotImplementedException();
	}

	public void InitWithTarget(GameObject skinnedObject, Transform target, Action<GameObject> onEnd)
	{
		throw new NotImplementedException();
	}
}
