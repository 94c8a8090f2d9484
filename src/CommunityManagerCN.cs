/// <summary>
/// Community settings for the Chinese locale.
/// </summary>
public class CommunityManagerCN : AbstractCommunityManager
{
    /// <summary>
    /// CommunityManager picks this instance when the current language's name, as text, equals this
    /// string exactly.
    /// </summary>
    public const string USER_LOCALE = "Chinese";

    private static CommunityManagerCN _instance = null;

    public override string UserLocale
    {
        get
        {
            return USER_LOCALE;
        }
    }

    /// <summary>
    /// Created on the first call and reused afterwards, so CommunityManager's default target list
    /// always gets this same object.
    /// </summary>
    public static CommunityManagerCN GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CommunityManagerCN();
        }
        return _instance;
    }
}
