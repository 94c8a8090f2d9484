// EXCLUDE_FROM_UPDATE_BUILD
using static DebugConsole;

public class DebugConsoleCheats : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Every command takes object[] so all entries share one signature.
    /// </summary>
    public void FinishMission(object[] args)
    {
    }

    public void Achievement(object[] args)
    {
    }

    public void GoToLevel(object[] args)
    {
    }

    public void SetGrade(object[] args)
    {
    }

    public void FreeMoney(object[] args)
    {
    }

    public void UpgradeAllWeapons(object[] args)
    {
    }
}
