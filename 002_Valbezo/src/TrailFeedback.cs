using UnityEngine;

/// <summary>
/// Lets callers recolour aiming trails without knowing whether they use decals or projectors.
/// </summary>
public abstract class TrailFeedback : MonoBehaviour
{
	public abstract void SetColor(Color color);
}
