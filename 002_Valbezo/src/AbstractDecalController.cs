using UnityEngine;
using System;

/// <summary>
/// Drives a decal object for a scene.
/// </summary>
public abstract class AbstractDecalController
{
	protected InGameScene _scene;
	protected GameObject _decalObject;

	public float characterSize;

	protected AbstractDecalController(InGameScene scene, GameObject decalObject)
	{
		_scene = scene;
		_decalObject = decalObject;
	}

	public void Register()
	{
		throw new NotImplementedException();
	}
}
