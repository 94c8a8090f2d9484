using UnityEngine;

/// <summary>
/// The view of the map; its skinned object receives the projected textures.
/// </summary>
public class Eye : MonoBehaviour
{
	public static Eye instance = null;

	public GameObject skinnedObject;

	private void Awake()
	{
		instance = this;
	}
}
