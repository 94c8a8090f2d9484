using System;

/// <summary>
/// Localization service of the game, over NGUI's Localization tables.
/// </summary>
public class Localiser
{
    private static Localiser _instance = new Localiser();

    public static Localiser Instance
    {
        get
        {
            return _instance;
        }
    }

    public void UpdateLocalize(UILabel label, string key)
    {
        label.text = Localization.Get(key);
    }

    /// <summary>
    /// Hands the key and its localized value to the callback.
    /// </summary>
    public void Localize(string key, Action<string, string> onLocalized)
    {
        onLocalized(key, Localization.Get(key));
    }
}
