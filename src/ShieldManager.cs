/*
 * Keeps the bunker shield between missions and regenerates it over real time. Start loads the hit
 * points and the date of the last heal from stored settings. HealWithTime adds healAmount for each
 * whole interval that has passed, moves the date forward by exactly those intervals so partial
 * progress carries over, and saves. ShieldHp and TimeBeforeNextHeal both go through it, so reading
 * them may write the save. The end of a mission or a repair stores a new value and restarts the
 * clock.
 */
using System;
using Framework.Administration;
using UnityEngine;
using Valbezo;
using Valbezo.Game;

public class ShieldManager : MonoBehaviour
{

    public static readonly int timeBetweenTwoHealInMinutes = 4;
    static readonly TimeSpan timeBetweenTwoHeals = new TimeSpan(0, timeBetweenTwoHealInMinutes, 0);
    public static readonly int maxBunkerShieldHp = 100;
    public static readonly int healAmount = 1;

    /// <summary>
    /// Set in Start; the static accessors depend on it.
    /// </summary>
    static ShieldManager _instance;

    #region shield HP management

    [HideInInspector]
    public System.DateTime _lastBunkerShieldDate;
    [HideInInspector]
    public int _lastBunkerShieldHp;

    const string kShieldHpKey = "LastBunkerShieldHp";
    const string kShieldDateKey = "LastBunkerShieldDate";
    /// <summary>
    /// The shop entry that repairs the shield; it is offered only while the shield is damaged.
    /// </summary>
    public const string kArmorRepairEntryName = "ArmorRepair";

    public static ShieldManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Shield HP now, with the heals earned since the last save.
    /// </summary>
    public static int ShieldHp
    {
        get
        {
            // Reading the value may change it and save it.
            _instance.HealWithTime();
            return _instance._lastBunkerShieldHp;
        }
    }

    /// <summary>
    /// Time left before the next heal; zero when the shield is full.
    /// </summary>
    public static TimeSpan TimeBeforeNextHeal
    {
        get
        {
            // Goes through ShieldHp, which first applies the heals earned so far.
            if (ShieldHp >= maxBunkerShieldHp)
            {
                return TimeSpan.Zero;
            }
            // Example: with the last heal at 10:00 and the time now 10:01:30, 2:30 is left.
            return _instance._lastBunkerShieldDate + timeBetweenTwoHeals - DateTime.Now;
        }
    }
    #endregion

    public void MissionIsOver(int shieldHp)
    {
        _lastBunkerShieldHp = shieldHp;
        // Restarts the interval from now, so time already spent toward the next heal is lost.
        _lastBunkerShieldDate = DateTime.Now;
        Save();
    }

    public void Repair()
    {
        MissionIsOver(maxBunkerShieldHp);
    }

    private void Save()
    {
        ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kShieldHpKey, _lastBunkerShieldHp);
        // The date is stored as its tick count, written as a string.
        ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kShieldDateKey, _lastBunkerShieldDate.Ticks.ToString());
        ValbezoGame.SaveGame(false);
    }

    // --------------
    // Monobehaviour mandatory status
    // --------------

    void Start()
    {
        _instance = this;
        _lastBunkerShieldHp = ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kShieldHpKey, maxBunkerShieldHp);
        // With nothing stored, the shield starts full and the clock starts now.
        _lastBunkerShieldDate = new DateTime(long.Parse(ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kShieldDateKey, DateTime.Now.Ticks.ToString())));
        HealWithTime();
        // Adds the dependency now, and again each time the shop is reinitialised.
        Shop.shopHasBeenReinitialized += OnShopReinit;
        OnShopReinit();
    }

    void OnDestroy()
    {
        Shop.shopHasBeenReinitialized -= OnShopReinit;
    }

    private void OnShopReinit()
    {
        ShopEntry armorRepair;
        if (Shop.kShopData.TryGetValue(kArmorRepairEntryName, out armorRepair))
        {
            armorRepair.AddDependency(new DamagedShieldDependency());
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Saves when the app is paused; on return, the heals earned in the meantime are
            // applied.
            Save();
        }
        else
        {
            HealWithTime();
        }
    }

    private void HealWithTime()
    {
        if (_lastBunkerShieldHp >= maxBunkerShieldHp)
        {
            // A full shield keeps its date at now, so healing counts from the moment it drops
            // below full.
            _lastBunkerShieldDate = DateTime.Now;
            return;
        }
        // Example: 9 minutes since the last heal give 2 heals, and the date moves 8 minutes,
        // keeping the extra minute.
        long heals = (DateTime.Now - _lastBunkerShieldDate).Ticks / timeBetweenTwoHeals.Ticks;
        if (heals > 0)
        {
            // Capped at the maximum.
            _lastBunkerShieldHp = (int)Math.Min(maxBunkerShieldHp, _lastBunkerShieldHp + heals * healAmount);
            _lastBunkerShieldDate += new TimeSpan(heals * timeBetweenTwoHeals.Ticks);
            Save();
        }
    }

    private void LogEverything()
    {
        Debug.Log("Shield HP " + _lastBunkerShieldHp + " at " + _lastBunkerShieldDate + ", next heal in " + TimeBeforeNextHeal);
    }

    // mandatory for multiple FlurryManager.SetDependency
    private class DamagedShieldDependency : Valbezo.Dependency
    {
        public override bool IsDependencySatisfied()
        {
            // Reads ShieldHp, so earned heals are applied before the check.
            return ShieldHp < maxBunkerShieldHp;
        }

        public override bool IsDependencyVirtuallySatisfied(Valbezo.VirtualShopSave virtualSave)
        {
            return IsDependencySatisfied();
        }

        public override bool CheckIntegrity()
        {
            return true;
        }

        public override bool IsGameplayDependency
        {
            get { return false; }
        }
    }
}
