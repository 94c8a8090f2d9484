using UnityEngine;

/// <summary>
/// Makes a bullet track a target transform.
/// </summary>
public class BulletFollow : MonoBehaviour
{
	public Transform target;
}
