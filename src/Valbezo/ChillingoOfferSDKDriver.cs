/*
 * Native bubble-ad calls that ChillingoOfferSDK forwards to when it holds a driver.
 */
namespace Valbezo
{
	public interface ChillingoOfferSDKDriver
	{
		void Initialize();
		void ShowBubbles();
		void HideBubbles();
	}
}
