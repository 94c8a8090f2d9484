using UnityEngine;

/// <summary>
/// A decal projected on the ground; its controller drives what it shows.
/// </summary>
public class Decal : MonoBehaviour
{
	public AbstractDecalController controller;

	public Vector3 position
	{
		get
		{
			return transform.position;
		}
		set
		{
			transform.position = value;
		}
	}
}
