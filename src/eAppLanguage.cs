/// <summary>
/// Languages of the community managers; names match their USER_LOCALE values.
/// </summary>
public enum eAppLanguage
{
    English,
    French,
    Chinese
}
