using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the splines paths and test objects follow; an iterator walks along one.
/// </summary>
[Serializable]
public abstract class BaseSpline
{
	/// <summary>
	/// Control points, in world coordinates.
	/// </summary>
	public List<Vector3> m_points = new List<Vector3>();

	private const int kSamplesPerSegment = 16;

	/// <summary>
	/// The point at t (0..1) of segment (0..SegmentCount-1).
	/// </summary>
	protected abstract Vector3 Evaluate(int segment, float t);

	protected abstract int SegmentCount { get; }

	/// <summary>
	/// The curve as a polyline of samples, with the distance walked at each sample.
	/// </summary>
	private void Sample(List<Vector3> samples, List<float> distances)
	{
		for (int segment = 0; segment < SegmentCount; segment++)
		{
			for (int i = (segment == 0 ? 0 : 1); i <= kSamplesPerSegment; i++)
			{
				Vector3 p = Evaluate(segment, (float)i / kSamplesPerSegment);
				distances.Add(samples.Count == 0 ? 0.0f : distances[distances.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
				samples.Add(p);
			}
		}
	}

	public SplineIterator GetIterator()
	{
		return new SplineIterator(this);
	}

	public void DrawGizmos(Color color)
	{
		SplineIterator iter = GetIterator();
		Gizmos.color = color;
		for (int i = 1; i < iter.samples.Count; i++)
		{
			Gizmos.DrawLine(iter.samples[i - 1], iter.samples[i]);
		}
	}

	/// <summary>
	/// A cursor on the spline, moved by distance.
	/// </summary>
	public class SplineIterator
	{
		internal readonly List<Vector3> samples = new List<Vector3>();
		private readonly List<float> _distances = new List<float>();
		private float _distance;

		public SplineIterator(BaseSpline spline)
		{
			spline.Sample(samples, _distances);
		}

		public float Length
		{
			get
			{
				return _distances.Count > 0 ? _distances[_distances.Count - 1] : 0.0f;
			}
		}

		public float Distance
		{
			get
			{
				return _distance;
			}
			set
			{
				_distance = Mathf.Clamp(value, 0.0f, Length);
			}
		}

		public bool IsOnEnd
		{
			get
			{
				return _distance >= Length;
			}
		}

		public void Reset()
		{
			_distance = 0.0f;
		}

		public void Advance(float distance)
		{
			Distance = _distance + distance;
		}

		private int SampleIndex()
		{
			int i = 1;
			while (i < _distances.Count - 1 && _distances[i] < _distance)
			{
				i++;
			}
			return i;
		}

		public Vector3 GetPosition()
		{
			if (samples.Count < 2)
			{
				return samples.Count == 1 ? samples[0] : Vector3.zero;
			}
			int i = SampleIndex();
			float span = _distances[i] - _distances[i - 1];
			return Vector3.Lerp(samples[i - 1], samples[i], span > 0.0f ? (_distance - _distances[i - 1]) / span : 1.0f);
		}

		public Vector3 GetTangent()
		{
			if (samples.Count < 2)
			{
				return Vector3.forward;
			}
			int i = SampleIndex();
			return (samples[i] - samples[i - 1]).normalized;
		}
	}
}
