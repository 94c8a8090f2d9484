using System;
using System.Collections.Generic;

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

    public void RemoveNewTag(string tag)
    {
        _newTags.Remove(tag);
    }

    public void Save()
    {
        throw new NotImplementedException();
    }
}
