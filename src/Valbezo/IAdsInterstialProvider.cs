/*
 * Interstitial ad contract: cache or show an ad by location, reporting success as a bool.
 */
using System;

namespace Valbezo
{
	public interface IAdsInterstialProvider
	{
		void CacheInterstitial(string sLocation, Action<bool> completionAction);
		void ShowInterstitial(string sLocation, Action<bool> completionAction);
	}
}
