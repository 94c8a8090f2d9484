using UnityEngine;

/// <summary>
/// Scales the particle systems of an effect.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
	public float particleScale = 1f;
}
