using UnityEngine;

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

	public override void SetColor(Color color)
	{
		// Projector.material is not instanced per projector, so any other projector using the same
		// material changes colour too.
		_dotProjector.material.color = color;
		_arrowProjector.material.color = color;
	}
}
