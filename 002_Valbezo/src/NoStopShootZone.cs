using UnityEngine;

/// <summary>
/// Unity adds EditablePointArray with this component and blocks removing it while the component is
/// present.
/// </summary>
[RequireComponent(typeof(EditablePointArray))]
public class NoStopShootZone : DestinationZone
{
	[SerializeField]
	private ValbezoPath                              _nextPath;
	
	/// <summary>
	/// The character has fired once from its spot: it lets the spot go and walks on along the next path.
	/// </summary>
	public void CharacterLeaveTheShootZone(GameObject character) {
		Character ch = character.GetComponent<Character>();
		_availableShootSpots.Add(ch.shootProperties.noStopShootSpot);
		ch.shootProperties.noStopShootSpot = -1;
		ch.shootProperties.noStopShootZone = null;
		ch.controller.Get<CharacterControllerWalking>().Spline = _nextPath;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}

	private void OnDrawGizmosSelected()
	{
		if (_nextPath != null)
			Gizmos.DrawLine(transform.position, _nextPath.transform.position);
	}

	protected override void ExtraStart() {
	}
}
