/*
 * Platform contract for interstitial ads: initialize, handle back presses, cache or show by
 * location with a success callback.
 */
using System;

namespace Valbezo
{
	public interface ChartboostDriver
	{
		void Initialize();
		void OnBackPressed();
		void ShowInterstitial(string sLocation, Action<bool> completionAction);
		void CacheInterstitial(string sLocation, Action<bool> completionAction);
	}
}
