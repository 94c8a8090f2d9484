using UnityEngine;
using System;

/// <summary>
/// Target that bombing runs destroy.
/// </summary>
public class Arrow : MonoBehaviour
{
	/// <summary>
	/// Back to its pool: hidden until used again.
	/// </summary>
	public void Repool()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays its dying animation while the run goes on.
	/// </summary>
	public void Dying()
	{
		GetComponent<Animation>().Play();
	}
}
