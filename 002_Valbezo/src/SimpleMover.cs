using UnityEngine;

/// <summary>
/// Moves its object over time (a dead body sinking out of sight).
/// </summary>
public class SimpleMover : MonoBehaviour
{
}
