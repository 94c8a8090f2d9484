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

	private float _startAbscissa = 0f;
	private float _endAbscissa = 1f;
	// The points the parabola goes through at the start, the middle and the end abscissa.
	private Vector3 _start, _middle, _end;

	public override void Init(float startAbscissa, float endAbscissa)
	{
		_startAbscissa = startAbscissa;
		_endAbscissa = endAbscissa;
	}

	public override void Init(Vector3[] sources, Vector3[] middles, Vector3[] destinations)
	{
		_start = middles[0];
		_middle = middles[1];
		_end = middles[2];
	}

	private float Ratio(float abscissa)
	{
		return (abscissa - _startAbscissa) / (_endAbscissa - _startAbscissa);
	}

	public override Vector3 ComputePosition(float abscissa)
	{
		float u = Ratio(abscissa);
		return _start * ((2f * u - 1f) * (u - 1f)) + _middle * (4f * u * (1f - u)) + _end * (u * (2f * u - 1f));
	}

	public override Vector3 ComputeVariation(float abscissa)
	{
		float u = Ratio(abscissa);
		return (_start * (4f * u - 3f) + _middle * (4f - 8f * u) + _end * (4f * u - 1f)) / (_endAbscissa - _startAbscissa);
	}
}
