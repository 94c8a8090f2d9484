/// <summary>
/// Localized texts with an English fallback.
/// </summary>
public static class Lang
{
    /// <summary>
    /// The text of key in the current language, or fallback when the key has none.
    /// </summary>
    public static string Get(string key, string fallback)
    {
        string text = Localization.Get(key);
        return text == key ? fallback : text;
    }
}
