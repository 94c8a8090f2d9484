namespace Valbezo
{
	/// <summary>
	/// Video is served by the providers' ShowOffer, OfferWall by their ShowOfferwall.
	/// </summary>
	public enum ERewardedAdsType
	{
		Video,
		OfferWall
	}
}
