using UnityEngine;

/// <summary>
/// Moves its object toward a destination at a speed.
/// </summary>
public class TimeLimitedMoveController : MonoBehaviour
{
	public float speed;
	public Vector3 destination;
}
