// Stand-in for the Unity engine: AssetBundle (a loaded bundle; no content is read here).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>
        /// Name of the platform the bundles are built for: the running platform's name.
        /// </summary>
        public static string Platform { get { return Application.platform.ToString(); } }
    }
}
