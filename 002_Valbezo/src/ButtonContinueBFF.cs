/*
 * MonoBehaviour holding a visibility flag, with an OnEnable handler.
 */
using UnityEngine;

public class ButtonContinueBFF : MonoBehaviour
{
	private bool _bIsVisible;

	private void OnEnable()
	{
	}
}
