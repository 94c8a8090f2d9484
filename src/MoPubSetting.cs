/// <summary>
/// MoPub ad unit ids of the game.
/// </summary>
public class MoPubSetting
{
    public string bannerID;
    public string interstitialID;
    public string moreAppsID;
}
