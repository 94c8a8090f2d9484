// Stand-in for the Unity engine: the UnityEngine.UI namespace (the game imports it; no member is called).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
    }
}
