/*
 * A destination zone with a read-only isCover flag and an ExtraStart that does nothing; in the
 * editor it draws a green wire cube one unit wide at its position.
 */
using UnityEngine;

public class ClimberZone : DestinationZone
{
	[SerializeField]
	private bool                                   isCover;
	
	#region Unity Callback Functions
	
	public bool IsCover {
		get { return isCover; }
	}

	protected override void ExtraStart()
	{
	}
	
	#endregion

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
}
