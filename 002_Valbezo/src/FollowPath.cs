using System;
using UnityEngine;

/// <summary>
/// Moves its object along a path (a dropped crate, a tank); OnMoveToFinishedEvent tells when it
/// has arrived.
/// </summary>
public class FollowPath : MonoBehaviour
{
	public event Action OnMoveToFinishedEvent;
}
