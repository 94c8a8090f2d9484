using System.IO;
using UnityEngine;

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
            return Path.Combine(Application.persistentDataPath, Valbezo.Game.UserSettingsSerialization.kFileName);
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

    /// <summary>
    /// Without targets set, the French and Chinese managers are the targets; a locale none serves
    /// gets the first.
    /// </summary>
    public static AbstractCommunityManager GetInstance()
    {
        if (_instance == null)
        {
            if (_targets == null)
            {
                _targets = new AbstractCommunityManager[] { CommunityManagerFr.GetInstance(), CommunityManagerCN.GetInstance() };
            }

            _instance = _targets[0];
            foreach (AbstractCommunityManager target in _targets)
            {
                if (target.UserLocale == gs.ini.currentActiveLang.ToString())
                {
                    _instance = target;
                }
            }
        }
        return _instance;
    }
}
