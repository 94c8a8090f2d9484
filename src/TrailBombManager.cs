using UnityEngine;
using System;

/// <summary>
/// Carried by every bomb of a trail-drop run; once the bomb has reached its destination it goes
/// back to its pool and tells where it landed.
/// </summary>
public class TrailBombManager : MonoBehaviour
{
	public Action<Vector3> hasLanded;

	private void Update()
	{
		if (transform.position == GetComponent<TimeLimitedMoveController>().destination)
		{
			gameObject.SetActive(false);
			hasLanded(transform.position);
		}
	}
}
