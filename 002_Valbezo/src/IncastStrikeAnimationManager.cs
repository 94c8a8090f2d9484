using UnityEngine;
using System;

/// <summary>
/// Plays the tap strike animation before a tap weapon actually fires.
/// </summary>
public class IncastStrikeAnimationManager : MonoBehaviour
{
	public void PlayTapAnimation(Vector3 target, Action onStrike)
	{
		throw new NotImplementedException();
	}

	public void ResetAnimation()
	{
		throw new NotImplementedException();
	}
}
