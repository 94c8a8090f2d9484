using UnityEngine;
using System;

/// <summary>
/// Plays the tap strike animation before a tap weapon actually fires.
/// </summary>
public class IncastStrikeAnimationManager : MonoBehaviour
{
	[SerializeField]
	private Animation _strikeAnimation;

	// The shot waiting for the end of the animation.
	private Action _onStrike;

	// The strike plays at the target; the weapon fires once it is over.
	public void PlayTapAnimation(Vector3 target, Action onStrike)
	{
		_strikeAnimation.transform.position = target;
		_onStrike = onStrike;
		_strikeAnimation.Play();
	}

	private void Update()
	{
		if (_onStrike != null && !_strikeAnimation.isPlaying)
		{
			Action onStrike = _onStrike;
			_onStrike = null;
			onStrike();
		}
	}

	public void ResetAnimation()
	{
		_onStrike = null;
		_strikeAnimation.Stop();
	}
}
