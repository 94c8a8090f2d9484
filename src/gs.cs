/*
 * Holds global state: the regional flags and the active language live in memory only, while the
 * internal flags and counters are read and written straight through Unity's PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Global settings: regional flags and the game's internal values, kept in the player prefs.
/// </summary>
public static class gs
{
    public class Colocalization
    {
        public bool needToUpdatePanAsiaFlags;
        public bool panAsiaTACTest;
    }

    public class Ini
    {
        /// <summary>
        /// Keys are this prefix plus the enum member's name, so eInternalNum.kiOpenCount is stored
        /// under "gs.ini.kiOpenCount" and renaming a member loses its saved value.
        /// </summary>
        private const string kKeyPrefix = "gs.ini.";

        public eAppLanguage currentActiveLang;

        public bool getBoolean(eInternalBool key)
        {
            // A key that was never written reads as 0, so every flag starts false.
            return PlayerPrefs.GetInt(kKeyPrefix + key, 0) != 0;
        }

        public void setBoolean(eInternalBool key, bool value)
        {
            PlayerPrefs.SetInt(kKeyPrefix + key, value ? 1 : 0);
        }

        public int getNum(eInternalNum key)
        {
            return PlayerPrefs.GetInt(kKeyPrefix + key, 0);
        }

        public void setNum(eInternalNum key, int value)
        {
            PlayerPrefs.SetInt(kKeyPrefix + key, value);
        }
    }

    public static Colocalization colocalization = new Colocalization();
    public static Ini ini = new Ini();
}
