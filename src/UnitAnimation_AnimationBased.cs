using UnityEngine;

/// <summary>
/// Plays a unit's animations at a speed.
/// </summary>
public class UnitAnimation_AnimationBased : MonoBehaviour
{
	public float animationSpeed = 1f;
}
