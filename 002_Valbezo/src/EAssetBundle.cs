/// <summary>
/// Asset bundle types, in the order the Loader fetches them.
/// </summary>
public enum EAssetBundle
{
    COUNT
}
