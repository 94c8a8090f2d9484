using System;

/// <summary>
/// Picks, among its targets, the community manager of the current locale.
/// </summary>
public static class CommunityManager
{
    private static AbstractCommunityManager _instance = null;
    private static AbstractCommunityManager[] _targets = null;

    /// <summary>
    /// Name of the save file, without its extension.
    /// </summary>
    public static string SaveFilename
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public static void InvalidateSingleton()
    {
        _instance = null;
    }

    public static void SetTargets(AbstractCommunityManager[] targets)
    {
        _targets = targets;
    }

    public static AbstractCommunityManager GetInstance()
    {
        throw new NotImplementedException();
    }
}
