/*
 * Shows a trail with two projector objects, and hides both while the trail has fewer than two
 * points. Awake fetches their Projector components. Draw places them from the trail's first,
 * next-to-last and last positions, and SetColor tints both projectors' materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailProjector : TrailFeedback
{
	[SerializeField]
	GameObject _dotProjectorObject;
	private Projector _dotProjector;
	
	[SerializeField]
	GameObject _arrowProjectorObject;
	private Projector _arrowProjector;

	private void Awake ()
	{
		_dotProjector = _dotProjectorObject.GetComponent<Projector>();
		_arrowProjector = _arrowProjectorObject.GetComponent<Projector>();
	}

	/// <summary>
	/// One dot projector stretched over the dotted part, the arrow projector at the end.
	/// </summary>
	protected override void Draw(List<Vector3> positions)
	{
		bool drawn = positions.Count > 1;
		_dotProjectorObject.SetActive(drawn);
		_arrowProjectorObject.SetActive(drawn);
		if (drawn)
		{
			Vector3 first = positions[0], beforeLast = positions[positions.Count - 2], last = positions[positions.Count - 1];
			// The dot projector sits halfway between the first and the next-to-last positions.
			_dotProjectorObject.transform.position = (first + beforeLast) * 0.5f;
			// The aspect ratio is that span over the projector's width, with a minimum of 1; a
			// span of 10 with orthographic size 1 gives 5.
			_dotProjector.aspectRatio = Mathf.Max(1f, Vector3.Distance(first, beforeLast) / (2f * _dotProjector.orthographicSize));
			_arrowProjectorObject.transform.position = last;
			_arrowProjectorObject.transform.rotation = Quaternion.FromToRotation(Vector3.forward, last - beforeLast);
		}
	}

	public override void SetColor(Color color)
	{
		_dotProjector.material.color = color;
		_arrowProjector.material.color = color;
	}
}
