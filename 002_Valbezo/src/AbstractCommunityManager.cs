using System;

/// <summary>
/// Social-network settings for one locale.
/// </summary>
public abstract class AbstractCommunityManager
{
    public virtual void ResetSNSSetting()
    {
        throw new NotImplementedException();
    }

    public virtual void MoveToCommunityCasual()
    {
        throw new NotImplementedException();
    }
}
