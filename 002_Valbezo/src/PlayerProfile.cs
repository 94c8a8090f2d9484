using System.Collections.Generic;
using Valbezo.Game;

/// <summary>
/// The player's profile: the items still tagged as new in the menus.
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
}
