using UnityEngine;

/// <summary>
/// Moves its object toward a destination at a speed.
/// </summary>
public class TimeLimitedMoveController : MonoBehaviour
{
	public float speed;
	public Vector3 destination;

	private void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
	}
}
