using System.Collections.Generic;
using Valbezo.Game;

/// <summary>
/// The player's profile: the items still tagged as new in the menus, and the campaign progression
/// (kept in the save under the keys the end of a mission writes).
/// </summary>
public class PlayerProfile
{
    private static PlayerProfile _instance = new PlayerProfile();

    private const string kNewTagsKey = "NewTags";

    private HashSet<string> _newTags = new HashSet<string>();

    /// <summary>
    /// The profile as last saved.
    /// </summary>
    private PlayerProfile()
    {
        string saved = ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kNewTagsKey) as string;
        if (!string.IsNullOrEmpty(saved))
        {
            _newTags.UnionWith(saved.Split(','));
        }
    }

    public static PlayerProfile Instance
    {
        get
        {
            return _instance;
        }
    }

    public void AddNewTag(string tag)
    {
        _newTags.Add(tag);
    }

    public bool HasNewTag(string tag)
    {
        return _newTags.Contains(tag);
    }

    public void RemoveNewTag(string tag)
    {
        _newTags.Remove(tag);
    }

    /// <summary>
    /// Writes the profile into the save file at once.
    /// </summary>
    public void Save()
    {
        ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kNewTagsKey, string.Join(",", _newTags));
        ValbezoGame.SaveGame();
    }

    public override string ToString()
    {
        return "PlayerProfile new tags: " + string.Join(",", _newTags);
    }

    #region Progression
    public bool IsMapFinished(string mapName)
    {
        return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "Won_" + mapName, false);
    }

    public bool IsMedalWon(string mapName, ScoreManager.EMedal medal)
    {
        return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "Medal_" + mapName + "_" + medal, false);
    }

    public int HighScore(string mapName)
    {
        return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "HighScore_" + mapName, 0);
    }

    // The hard mode of a map opens once the map is won.
    public bool IsHardModeUnlocked(string mapName)
    {
        return IsMapFinished(mapName);
    }

    // The first campaign map not won yet (the last one when all are).
    public string CurrentMission
    {
        get
        {
            foreach (StaticGameData.MapInfo mapInfo in StaticGameData.mapInfos)
            {
                if (!IsMapFinished(mapInfo.mapName))
                {
                    return mapInfo.mapName;
                }
            }
            return StaticGameData.mapInfos[StaticGameData.mapInfos.Length - 1].mapName;
        }
    }

    // The totals over every mission played, kept under these gameplay keys (stat labels name them too).
    public const string kTotalTimePlayedKey = "TotalTimePlayed";
    public const string kTotalScoreKey = "TotalScore";
    public const string kTotalKillsKey = "TotalKills";
    public const string kTotalDollarsKey = "TotalDollars";

    public int Total(string totalKey)
    {
        return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, totalKey, 0);
    }

    public void AddMissionTotals(int seconds, int score, int kills, int dollars)
    {
        string[] keys = { kTotalTimePlayedKey, kTotalScoreKey, kTotalKillsKey, kTotalDollarsKey };
        int[] amounts = { seconds, score, kills, dollars };
        for (int i = 0; i < keys.Length; i++)
        {
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, keys[i], Total(keys[i]) + amounts[i]);
        }
    }

    // The share of the campaign's maps won, in percent.
    public int ProgressionPercent
    {
        get
        {
            int finished = 0;
            foreach (StaticGameData.MapInfo mapInfo in StaticGameData.mapInfos)
            {
                finished += IsMapFinished(mapInfo.mapName) ? 1 : 0;
            }
            return finished * 100 / StaticGameData.mapInfos.Length;
        }
    }
    #endregion
}
