// Stand-in for the NGUI UI plug-in: Localization, reading "key = value" lines from Resources/Localization/<language>.txt.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    // NGUI 2.x reached the table through Localization.instance.
    public class Instance
    {
        public string Get(string key)
        {
            return Localization.Get(key);
        }
    }

    private static readonly Instance _instance = new Instance();
    private static string _language = "English";
    private static Dictionary<string, string> _dictionary;

    public static Instance instance
    {
        get { return _instance; }
    }

    public static string language
    {
        get { return _language; }
        set
        {
            if (_language != value)
            {
                _language = value;
                _dictionary = null;
            }
        }
    }

    public static string Get(string key)
    {
        Load();
        string value;
        if (key != null && _dictionary != null && _dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    // Project extension: swaps the atlases holding localized text for the current language.
    // The stand-in has no such atlases.
    public static void UpdateAtlases()
    {
    }

    public static string Format(string key, params object[] parameters)
    {
        return string.Format(Get(key), parameters);
    }

    private static void Load()
    {
        if (_dictionary != null)
        {
            return;
        }
        TextAsset asset = Resources.Load("Localization/" + _language) as TextAsset;
        if (asset == null)
        {
            return;
        }
        _dictionary = new Dictionary<string, string>();
        foreach (string line in asset.text.Split('\n'))
        {
            int equal = line.IndexOf('=');
            if (equal <= 0 || line.TrimStart().StartsWith("//"))
            {
                continue;
            }
            string key = line.Substring(0, equal).Trim();
            _dictionary[key] = line.Substring(equal + 1).Trim().Replace("\\n", "\n");
        }
    }
}
