/*
 * An immutable value that offer providers return from CheckOfferwallCoins. It carries the coins,
 * the provider to spend them through, and that provider's context.
 */
namespace Valbezo
{
	/// <summary>
	/// Offer data to return to CheckOfferwallCoins
	/// </summary>
	public struct OfferData
	{
		int amount;
		/// <summary>
		/// The error string is stored, but no property exposes it.
		/// </summary>
		string errorString;
		IAdsOfferProvider provider;
		string context;

		public OfferData(int inAmount, string inErrorString, IAdsOfferProvider inProvider, string inContext)
		{
			amount = inAmount;
			errorString = inErrorString;
			provider = inProvider;
			context = inContext;
		}

		public int Amount { get { return amount; } }
		public IAdsOfferProvider Provider { get { return provider; } }
		public string Context { get { return context; } }
	}
}
