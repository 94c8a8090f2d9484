/*
 * Ad provider contract for showing a banner at a named location and hiding it.
 */
namespace Valbezo
{
	public interface IAdsBannerProvider
	{
		void ShowBanner(string sLocation);
		void HideBanner();
	}
}
