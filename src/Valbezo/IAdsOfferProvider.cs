/*
 * Rewarded-offer contract: initialize, cache and show a video offer or an offer wall with bool
 * callbacks, read earned offer-wall coins as OfferData, and spend coins.
 */
using System;

namespace Valbezo
{
	public interface IAdsOfferProvider
	{
		void CheckOfferwallCoins(Action<OfferData> completionAction);
		void OfferInitialize();
		void CacheOffer(Action<bool> completionAction);
		void ShowOffer(Action<bool> completionAction);
		void ShowOfferwall(Action<bool> completionAction);
		void SpendCoins(string context, int amount);
	}
}
