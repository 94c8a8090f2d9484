using System;

namespace Schedulers
{
	/// <summary>
	/// A named count-down: onTick is told the seconds left and the total, onFinished is called at zero.
	/// </summary>
	public class CountDownScheduler
	{
		public CountDownScheduler(string name, Action<float, float> onTick, Action onFinished)
		{
			throw new NotImplementedException();
		}
	}
}
