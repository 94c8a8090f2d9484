using UnityEngine;

/// <summary>
/// Names the body parts of an actor that other components need.
/// </summary>
public class ActorPartsDescription : MonoBehaviour
{
	public GameObject head;
	public GameObject headTop;
}
