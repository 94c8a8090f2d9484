using UnityEngine;
using System;

/// <summary>
/// Draws the aim arrow of a parabolic throw along its curve.
/// </summary>
public class DecalControllerParabolicArrow : AbstractDecalController
{
	private Abstract2DFunction _function;

	public float arrowSpeed;
	public float targetHeight;

	public DecalControllerParabolicArrow(InGameScene scene, GameObject decalObject)
		: base(scene, decalObject)
	{
	}

	public void SetFunction(Abstract2DFunction function)
	{
		_function = function;
	}

	/// <summary>
	/// Every decal the pool makes is driven by this controller.
	/// </summary>
	public void Init(Pool pool)
	{
		pool.onInstanceCreated -= Drive;
		pool.onInstanceCreated += Drive;
	}

	private void Drive(GameObject decal)
	{
		decal.GetComponent<Decal>().controller = this;
	}
}
