using UnityEngine;
using System;

/// <summary>
/// Loading effect shown under the finger during a long press.
/// </summary>
public class MLadybugFX : MonoBehaviour
{
	public bool isMove;

	public void Feedback()
	{
		throw new NotImplementedException();
	}
}
