/// <summary>
/// Asset bundle types, in the order the Loader fetches them.
/// </summary>
public enum EAssetBundle
{
    ONLINE_CONTENT,
    COUNT
}
