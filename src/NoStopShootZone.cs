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
		FreeTheNoStopSpot(ch);
		ch.controller.Get<CharacterControllerWalking>().Spline = _nextPath;
	}

	/// <summary>
	/// A free spot for a character passing by; it keeps it until it fired or died.
	/// </summary>
	public void ReserveANoStopSpot(Character ch) {
		foreach (int spot in _availableShootSpots) {
			ch.shootProperties.noStopShootSpot = spot;
			break;
		}
		_availableShootSpots.Remove(ch.shootProperties.noStopShootSpot);
		ch.shootProperties.noStopShootZone = this;
		ch.SomethingHappenToThisCharacter += CharacterDiedInTheZone;
	}

	private void FreeTheNoStopSpot(Character ch) {
		_availableShootSpots.Add(ch.shootProperties.noStopShootSpot);
		ch.shootProperties.noStopShootSpot = -1;
		ch.shootProperties.noStopShootZone = null;
		ch.SomethingHappenToThisCharacter -= CharacterDiedInTheZone;
	}

	private void CharacterDiedInTheZone(GameObject character, Character.ECharacterEventType eEventType) {
		if (eEventType == Character.ECharacterEventType.E_CHARACTER_EVENT_DIED)
			FreeTheNoStopSpot(character.GetComponent<Character>());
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
