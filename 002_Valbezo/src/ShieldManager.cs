using System;
using Framework.Administration;
using UnityEngine;

public class ShieldManager : MonoBehaviour
{

    /// <summary>
    /// At 1 HP every 4 minutes, an empty 100 HP shield takes 400 minutes, 6 hours 40, to refill.
    /// </summary>
    public static readonly int timeBetweenTwoHealInMinutes = 4;
    /// <summary>
    /// Static readonly fields initialize in text order. This line must stay below
    /// timeBetweenTwoHealInMinutes, or it is built with 0 minutes.
    /// </summary>
    static readonly TimeSpan timeBetweenTwoHeals = new TimeSpan(0, timeBetweenTwoHealInMinutes, 0);
    public static readonly int maxBunkerShieldHp = 100;
    public static readonly int healAmount = 1;

    /// <summary>
    /// Static, so only one ShieldManager is referenced.
    /// </summary>
    static ShieldManager _instance;

    #region shield HP management

    [HideInInspector]
    public System.DateTime _lastBunkerShieldDate;
    [HideInInspector]
    public int _lastBunkerShieldHp;
    #endregion

    public void MissionIsOver(int shieldHp)
    {
    }

    public void Repair()
    {
    }

    // --------------
    // Monobehaviour mandatory status
    // --------------

    void Start()
    {
    }

    private void OnShopReinit()
    {
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
    }

    private void HealWithTime()
    {
    }

    private void LogEverything()
    {
    }

    // mandatory for multiple FlurryManager.SetDependency
    private class DamagedShieldDependency : Valbezo.Dependency
    {
        public override bool IsDependencySatisfied()
        {
            throw new NotImplementedException();
        }

        public override bool IsDependencyVirtuallySatisfied(Valbezo.VirtualShopSave virtualSave)
        {
            throw new NotImplementedException();
        }

        public override bool CheckIntegrity()
        {
            throw new NotImplementedException();
        }

        public override bool IsGameplayDependency
        {
            get { return false; }
        }
    }
}
