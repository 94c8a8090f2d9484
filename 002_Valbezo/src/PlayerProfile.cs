using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile: the items still tagged as new in the menus.
/// </summary>
public class PlayerProfile
{
    private static PlayerProfile _instance = new PlayerProfile();

    private HashSet<string> _newTags = new HashSet<string>();

    public static PlayerProfile Instance
    {
        get
        {
            return _instance;
        }
    }

    private const string kNewTagsKey = "PlayerProfileNewTags";

    private PlayerProfile()
    {
        _newTags.UnionWith(PlayerPrefs.GetString(kNewTagsKey, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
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

    public void Save()
    {
        PlayerPrefs.SetString(kNewTagsKey, string.Join(",", _newTags));
        PlayerPrefs.Save();
    }
}
