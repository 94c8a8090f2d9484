// Stand-in for the Unity engine: AssetBundle (a loaded bundle; no content is read here).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // Not an engine member in Unity; the game reads it as the bundles' platform name.
        public static string Platform { get { return Application.platform.ToString(); } }
    }
}
