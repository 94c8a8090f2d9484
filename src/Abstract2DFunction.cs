/*
 * Abstract MonoBehaviour base for 2D function shapes, with an editor-only gizmo hook that Unity
 * calls when the object is selected. The constructor is protected, so only subclasses such as
 * Parabol2D create it, and Unity runs it when it creates the component. The static extension class
 * adds arrow building to every subclass without changing the base type.
 */
using UnityEngine;

// *************************************************************************************************
// class Abstract2DFunction
// ------------------------------
//
// Assumptions you should be aware of:
// - This class is still in an early phase of developpment. All things said here will happen 
// 
// Proposed methodology
// - 1st phase: Prototyping (*)
// - 2nd phase: Extentions & optimizations
// - 3rd phase: release
// 
// (*) Current state
//    
// *************************************************************************************************




// *************************************************************************************************
public abstract class Abstract2DFunction : MonoBehaviour
{
	// ***********************************************************************************************
	protected Abstract2DFunction()
	{
		
	}
	
	// ***********************************************************************************************
	// Unity processes
	// ***********************************************************************************************	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		for (int i = 0; i < 20; i++)
		{
			Gizmos.DrawLine(ComputePosition(i / 20f), ComputePosition((i + 1) / 20f));
		}
	}

	// ***********************************************************************************************
	// Function
	// ***********************************************************************************************
	public abstract void Init(float startAbscissa, float endAbscissa);

	/// <summary>
	/// Three control points each: the curve goes through the middles.
	/// </summary>
	public abstract void Init(Vector3[] sources, Vector3[] middles, Vector3[] destinations);

	public abstract Vector3 ComputePosition(float abscissa);

	/// <summary>
	/// Tangent of the curve at the abscissa.
	/// </summary>
	public abstract Vector3 ComputeVariation(float abscissa);
}

// *************************************************************************************************
public static class Abstract2DFunctionExtensions
{
	/// <summary>
	/// Extension method, so it is called as function.CreateArrow01(...). It takes a step count, a
	/// start time, a start width and an end width for the arrow, and the material to render it
	/// with.
	/// </summary>
	public static void CreateArrow01(this Abstract2DFunction self, int step, float beginArrowTime, float arrowWidth, float endArrowWidth, Material arrowMaterial)
	{
	}
}
