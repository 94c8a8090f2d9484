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

	/// <summary>
	/// The decal is driven by this controller from now on.
	/// </summary>
	public void Register()
	{
		_decalObject.GetComponent<Decal>().controller = this;
	}
}
