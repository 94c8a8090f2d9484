using UnityEngine;
using System;
using System.Collections.Generic;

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

	/// <summary>
	/// The finger's points, and the processed path: points every DotSpacing along the trail.
	/// </summary>
	private List<Vector3> _points = new List<Vector3>();
	private List<Vector3> _processed = new List<Vector3>();

	/// <summary>
	/// A cleared trail hides its dots but keeps its points readable until the next trail starts.
	/// </summary>
	private bool _cleared;

	/// <summary>
	/// Distance between two dots.
	/// </summary>
	protected virtual float DotSpacing { get { return 1f; } }

	/// <summary>
	/// Lays a dot on each position but the last, and the arrow on the last, facing on from the one before.
	/// </summary>
	protected abstract void Draw(List<Vector3> positions);

	public void Clear()
	{
		_cleared = true;
		Draw(new List<Vector3>());
	}

	public void AddPoint(Vector3 point)
	{
		if (_cleared)
		{
			_cleared = false;
			_points.Clear();
			_processed.Clear();
		}
		_points.Add(point);
		Draw(Resample(Length()));
	}

	/// <summary>
	/// Length of the trail drawn so far.
	/// </summary>
	public float Length()
	{
		return PathLength(_points);
	}

	/// <summary>
	/// Length of the part of the trail already processed.
	/// </summary>
	public float ProcessedLength()
	{
		return PathLength(_processed);
	}

	/// <summary>
	/// The first length units of the trail become the processed path.
	/// </summary>
	public void ProcessPath(float length)
	{
		_processed = Resample(length);
		Draw(_processed);
	}

	public Vector3 CurrentPositionOnPath()
	{
		return Processed(1);
	}

	public Vector3 LastPositionOnPath()
	{
		return Processed(2);
	}

	public Vector3 secondLastPositionOnPath()
	{
		return Processed(3);
	}

	public Vector3 FirstPositionOnPath()
	{
		return Processed(_processed.Count);
	}

	/// <summary>
	/// The processed point fromEnd places from the end (1 is the last), the first one when there are fewer.
	/// </summary>
	private Vector3 Processed(int fromEnd)
	{
		return _processed[Mathf.Max(0, _processed.Count - fromEnd)];
	}

	private static float PathLength(List<Vector3> points)
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++)
		{
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		return length;
	}

	private List<Vector3> Resample(float length)
	{
		List<Vector3> positions = new List<Vector3>();
		if (_points.Count == 0)
		{
			return positions;
		}
		positions.Add(_points[0]);
		float walked = 0f, nextDot = DotSpacing;
		for (int i = 1; i < _points.Count && walked < length; i++)
		{
			float segment = Vector3.Distance(_points[i - 1], _points[i]);
			if (segment <= 0f)
			{
				continue;
			}
			float segmentEnd = Mathf.Min(walked + segment, length);
			for (; nextDot < segmentEnd; nextDot += DotSpacing)
			{
				positions.Add(Vector3.Lerp(_points[i - 1], _points[i], (nextDot - walked) / segment));
			}
			if (segmentEnd < walked + segment || i == _points.Count - 1)
			{
				positions.Add(Vector3.Lerp(_points[i - 1], _points[i], (segmentEnd - walked) / segment));
			}
			walked += segment;
		}
		return positions;
	}

	#endregion
}
