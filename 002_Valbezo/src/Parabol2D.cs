/*
 * Concrete Abstract2DFunction that inherits the gizmo hook and arrow extension. Its public
 * constructor is what reaches the base's protected one.
 */
using UnityEngine;

// *************************************************************************************************
// class Parabol2D
// ------------------------------
//
// Assumptions you should be aware of:
// - This class is still in an early phase of developpment. All things said here will happen 
// 
// 
// (*) Current state
//    
// *************************************************************************************************
public class Parabol2D : Abstract2DFunction {
	/// <summary>
	/// Chains to the protected base constructor, so Unity can create this subclass as a component.
	/// </summary>
	public Parabol2D() { }

	public override void Init(float startAbscissa, float endAbscissa)
	{
		throw new System.NotImplementedException();
	}

	public override void Init(Vector3[] sources, Vector3[] middles, Vector3[] destinations)
	{
		throw new System.NotImplementedException();
	}

	public override Vector3 ComputePosition(float abscissa)
	{
		throw new System.NotImplementedException();
	}

	public override Vector3 ComputeVariation(float abscissa)
	{
		throw new System.NotImplementedException();
	}
}
