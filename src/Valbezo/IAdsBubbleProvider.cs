/*
 * Bubble ad contract; ChillingoOfferSDK implements it by forwarding to its driver, if any.
 */
namespace Valbezo
{
	public interface IAdsBubbleProvider
	{
		void ShowBubbles();
		void HideBubbles();
	}
}
