using UnityEngine;

/// <summary>
/// Carried by every bomb of a trail-drop run.
/// </summary>
public class TrailBombManager : MonoBehaviour
{
}
