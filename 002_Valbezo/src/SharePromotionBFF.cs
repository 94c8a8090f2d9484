using UnityEngine;

/// <summary>
/// The rank key string is set per instance in the Inspector.
/// </summary>
public class SharePromotionBFF : MonoBehaviour
{
    [SerializeField]
    private string _rankKeyLoc;

    private void OnEnable()
    {
    }

    private void OnShareClick()
    {
    }
}
