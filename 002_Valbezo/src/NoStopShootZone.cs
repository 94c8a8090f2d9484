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
	
	public void CharacterLeaveTheShootZone(GameObject character) {
		
	}

	private void OnDrawGizmos()
	{

	}

	private void OnDrawGizmosSelected()
	{

	}

	private void Start() {
	}
}
