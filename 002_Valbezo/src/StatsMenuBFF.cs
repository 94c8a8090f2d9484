using UnityEngine;

/// <summary>
/// Stats menu that reacts to being enabled and to the middle of a screen switch.
/// </summary>
public class StatsMenuBFF : MonoBehaviour
{
    private void OnEnable()
    {
    }

    private void onSwitchMiddle()
    {
    }
}
