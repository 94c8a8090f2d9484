/// <summary>
/// Community settings for the French locale.
/// </summary>
public class CommunityManagerFr : AbstractCommunityManager
{
    /// <summary>
    /// CommunityManager picks this instance when the current language's name, as text, equals this
    /// string exactly.
    /// </summary>
    public const string USER_LOCALE = "French";

    private static CommunityManagerFr _instance = null;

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
    public static CommunityManagerFr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CommunityManagerFr();
        }
        return _instance;
    }
}
