/*
 * Re-initialises every StatsFormater below it, inactive ones included, on enable and on
 * onSwitchMiddle, which also sends the analytics view.
 */
using UnityEngine;

public class StatsMenuBFF : MonoBehaviour
{
    private void OnEnable()
    {
        foreach (StatsFormater stat in GetComponentsInChildren<StatsFormater>(true))
        {
            stat.Init();
        }
    }

    private void onSwitchMiddle()
    {
        OnEnable();
        Valbezo.Analytics.Instance.SendView("menu/statsMenu");
    }
}
