using UnityEngine;
using System;

/// <summary>
/// Lets callers recolour aiming trails without knowing whether they use decals or projectors.
/// </summary>
public abstract class TrailFeedback : MonoBehaviour
{
	/// <summary>
	/// The flight path made from the trail: departure and arrival points.
	/// </summary>
	public Vector3[] path = new Vector3[6];

	private bool _flipMirror;

	public bool FlipMirror
	{
		set
		{
			_flipMirror = value;
		}
	}

	public abstract void SetColor(Color color);

	#region path

	public void Clear()
	{
		throw new NotImplementedException();
	}

	public void AddPoint(Vector3 point)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Length of the trail drawn so far.
	/// </summary>
	public float Length()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Length of the part of the trail already processed.
	/// </summary>
	public float ProcessedLength()
	{
		throw new NotImplementedException();
	}

	public void ProcessPath(float length)
	{
		throw new NotImplementedException();
	}

	public Vector3 CurrentPositionOnPath()
	{
		throw new NotImplementedException();
	}

	public Vector3 LastPositionOnPath()
	{
		throw new NotImplementedException();
	}

	public Vector3 secondLastPositionOnPath()
	{
		throw new NotImplementedException();
	}

	public Vector3 FirstPositionOnPath()
	{
		throw new NotImplementedException();
	}

	#endregion
}
