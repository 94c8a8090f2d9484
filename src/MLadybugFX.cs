using UnityEngine;
using System;

/// <summary>
/// Loading effect shown under the finger during a long press.
/// </summary>
public class MLadybugFX : MonoBehaviour
{
	public bool isMove;

	/// <summary>
	/// Plays the loading animation again from its start.
	/// </summary>
	public void Feedback()
	{
		GetComponent<Animation>().Play();
	}
}
