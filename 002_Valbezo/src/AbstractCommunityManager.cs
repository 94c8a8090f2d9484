using System;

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

    // Back out of the community the sign-in moved the player to.
    public virtual void ResetSNSSetting()
    {
        IsInCommunityCasual = false;
    }

    public virtual void MoveToCommunityCasual()
    {
        IsInCommunityCasual = true;
    }
}
