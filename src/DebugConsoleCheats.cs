// EXCLUDE_FROM_UPDATE_BUILD
using static DebugConsole;
using Valbezo;
using Valbezo.Game;

/// <summary>
/// Console commands. Each receives its arguments as strings inside object[], which are cast to
/// string and parsed. A non-numeric argument makes int.Parse throw.
/// </summary>
public class DebugConsoleCheats : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Every command takes object[] so all entries share one signature.
    /// </summary>
    public void FinishMission(object[] args)
    {
        WaveManager.Instance.HandleVictoryOrGameOverDebug(true);
        LogMessage("Mission won");
    }

    public void Achievement(object[] args)
    {
        if (MissingArgs(args, 1, "Achievement takes 1 arg (id)"))
        {
            return;
        }
        // The argument must be an integer id; anything else throws before the message is logged.
        UserGameCenter.Instance.UnlockAchievements(int.Parse((string)args[0]));
        LogMessage("Achievement unlocked: " + args[0]);
    }

    public void GoToLevel(object[] args)
    {
        if (MissingArgs(args, 2, "GoToLevel takes 2 args (map, mission)"))
        {
            return;
        }
        MissionVariables.Instance.nextMap = (string)args[0];
        // Enum.Parse needs the exact name of an EMission member and throws otherwise.
        MissionVariables.Instance.nextMission = (WaveManager.EMission)System.Enum.Parse(typeof(WaveManager.EMission), (string)args[1]);
        // The map name set just above is also the level that gets loaded.
        LoadingSceneManager.StartLoadingLevel(MissionVariables.Instance.nextMap);
    }

    public void SetGrade(object[] args)
    {
        if (MissingArgs(args, 1, "SetGrade takes 1 arg (grade)"))
        {
            return;
        }
        // The grade is the rank index: the player gets the experience that rank starts at.
        int xp = StaticGameData.levels[int.Parse((string)args[0])].xpThreshold;
        ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, ScoreManager.kTotalXpKey, xp);
        // The stored XP is reloaded here, so ScoreManager's level and XP reflect the new value in
        // the message below.
        ScoreManager.LoadXp();
        LogMessage("Grade " + ScoreManager.LevelIndex + ", XP " + ScoreManager.TotalXp);
    }

    public void FreeMoney(object[] args)
    {
        if (MissingArgs(args, 1, "FreeMoney takes 1 arg (amount)"))
        {
            return;
        }
        Shop.Instance.AddMoney(int.Parse((string)args[0]));
        LogMessage("Money: " + Shop.Instance.Money);
    }

    /// <summary>
    /// The player owns every weapon upgrade of the shop; each weapon takes them when it is created.
    /// </summary>
    public void UpgradeAllWeapons(object[] args)
    {
        // The loop index is cast to EWeapon, so the table's order must follow the EWeapon values.
        for (int i = 0; i < AbstractWeapon.weaponInfoByWeaponType.Length; i++)
        {
            foreach (AbstractWeapon.UpgradeInfo upgrade in AbstractWeapon.weaponInfoByWeaponType[i])
            {
                ((ShopItem)Shop.kShopData[UpgradeScreenItemBFF.UpgradeShopName((AbstractWeapon.EWeapon)i, upgrade.eUpgrade)]).Give(1, false);
            }
        }
        LogMessage("Every weapon upgrade owned");
    }

    static bool MissingArgs(object[] args, int count, string usage)
    {
        // Logs the usage text and returns true when fewer than count arguments are given; callers
        // then return.
        if (args.Length < count)
        {
            LogMessage(usage);
        }
        return args.Length < count;
    }
}
