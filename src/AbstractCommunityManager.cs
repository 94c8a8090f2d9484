/// <summary>
/// Social-network settings for one locale.
/// </summary>
public abstract class AbstractCommunityManager
{
    /// <summary>
    /// Locale served, one of the eAppLanguage names.
    /// </summary>
    public abstract string UserLocale { get; }

    /// <summary>
    /// True once the player was moved to the casual community (after the Game Center sign-in).
    /// </summary>
    public bool IsInCommunityCasual { get; private set; }

    /// <summary>
    /// Back to the default community: the player is moved to the casual one again after signing in.
    /// </summary>
    public virtual void ResetSNSSetting()
    {
        IsInCommunityCasual = false;
    }

    public virtual void MoveToCommunityCasual()
    {
        IsInCommunityCasual = true;
    }
}
