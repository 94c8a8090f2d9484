using System;
using UnityEngine;

namespace Schedulers
{
	/// <summary>
	/// A named count-down: onTick is told the seconds left and the total, onFinished is called at zero.
	/// </summary>
	public class CountDownScheduler
	{
		/// <summary>
		/// Seconds a count-down lasts.
		/// </summary>
		private const float kDuration = 3f;

		/// <summary>
		/// Counts down in game time on an object of that name, kept across scenes until it ends.
		/// </summary>
		public CountDownScheduler(string name, Action<float, float> onTick, Action onFinished)
		{
			GameObject countDownObject = new GameObject(name);
			UnityEngine.Object.DontDestroyOnLoad(countDownObject);
			GameplayTimer timer = GameplayTimer.CreateComponentInGameObject(countDownObject);
			timer.onTick = ratio => onTick(kDuration * (1f - ratio), kDuration);
			timer.onTimerEnd = () =>
			{
				onFinished();
				UnityEngine.Object.Destroy(countDownObject);
			};
			timer.Start(kDuration);
		}
	}
}
