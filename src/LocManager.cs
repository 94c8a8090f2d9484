/*
 * Static table of localized texts. ForceCurrentLanguage sets the language of Localization when
 * activate is true, rebuilds the table from Localization, then notifies the GUI listeners before
 * the preloading ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocManager
{
    private static bool bForceLanguage = false;

    public enum AvailableLanguages : int
    {
        French = 14,
        English = 10,
        Portuguese = 28,
        German = 15,
        Italian = 21,
        Spanish = 34,
        Russian = 30
    }

    // Forced language (only usable in debug mode)
    static AvailableLanguages curForcedLanguage;

    private static Dictionary<string, string> _locMap = new Dictionary<string, string>();

    public delegate void LanguageHasChanged();

    // Used by some GUI systems to record and handle change in language selection
    public static event LanguageHasChanged EventLanguageHasChangedForGUI;

    public static event LanguageHasChanged EventLanguageHasChangedForPreloading;

    private LocManager()
    {}

    /// <summary>
    /// With activate false the language is left as it is, but the table is still rebuilt and both
    /// events are raised.
    /// </summary>
    public static void ForceCurrentLanguage(AvailableLanguages forceLanguage, bool activate)
    {
        bForceLanguage = activate;
        curForcedLanguage = forceLanguage;
        if (bForceLanguage)
        {
            Localization.language = curForcedLanguage.ToString();
        }
        LoadXml();

        if (EventLanguageHasChangedForGUI != null)
        {
            EventLanguageHasChangedForGUI();
        }
        if (EventLanguageHasChangedForPreloading != null)
        {
            EventLanguageHasChangedForPreloading();
        }
    }

    /// <summary>
    /// The text of a table entry; the key itself when there is none.
    /// </summary>
    public static string Get(string key)
    {
        string val;
        // Example: Get("x") for a missing key returns "x".
        return _locMap.TryGetValue(key, out val) ? val : key;
    }

    private static void LoadXml()
    {
        // Cleared first because AddEntry uses Add, which throws on a key already present.
        _locMap.Clear();
        AddEntry("soldier_name", Localization.instance.Get("characters_data_5"));
        LocManager.AddEntry("collectable_name", Localization.instance.Get("menu_choice_card_2"));
    }

    public static void AddEntry(string key, string val)
    {
        // A duplicate key throws.
        _locMap.Add(key, val);
    }
}
