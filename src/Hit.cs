using UnityEngine;

/// <summary>
/// Marks the tap feedback effect shown where a bullet hits.
/// </summary>
public class Hit : MonoBehaviour
{
}
