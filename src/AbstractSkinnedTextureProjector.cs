using UnityEngine;
using System;

/// <summary>
/// Projects a texture on a skinned object (the ground) at a target.
/// </summary>
public abstract class AbstractSkinnedTextureProjector : MonoBehaviour
{
	/// <summary>
	/// The skinned object the texture is projected on.
	/// </summary>
	protected GameObject _skinnedObject;
	private Action<GameObject> _onEnd;

	public void InitWithTarget(GameObject skinnedObject, Transform target)
	{
		InitWithTarget(skinnedObject, target, null);
	}

	/// <summary>
	/// Shows the projection at the target; onEnd is called when it is put away (disabled).
	/// </summary>
	public void InitWithTarget(GameObject skinnedObject, Transform target, Action<GameObject> onEnd)
	{
		_skinnedObject = skinnedObject;
		_onEnd = onEnd;
		if (target != null)
		{
			transform.position = target.position;
		}
		gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		if (_onEnd != null)
		{
			_onEnd(gameObject);
		}
	}
}
