/*
 * Formats a saved stat named by _saveEntry as money, integer, time, text or plus-one, chosen in
 * the Inspector.
 */
using System;
using System.Globalization;
using Valbezo;
using UnityEngine;

public class StatsFormater : MonoBehaviour
{
    enum EFormat
    {
        E_MONEY,
        E_INT,
        E_TIME,
        E_TEXT,
        E_PLUSONE
    }

    [SerializeField]
    private EFormat _format;
    [SerializeField]
    private string _saveEntry;

    /// <summary>
    /// Shows the stat saved under _saveEntry (0 or empty when there is none) on the label.
    /// </summary>
    public void Init()
    {
        object saved = ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_GAMEPLAY, _saveEntry);
        int value = saved is string ? 0 : Convert.ToInt32(saved);
        string text;
        switch (_format)
        {
            case EFormat.E_MONEY:
                text = value.ToString("#,0", CultureInfo.InvariantCulture);
                break;
            case EFormat.E_TIME:
                text = new TextCounter.TimeFormatter().Format(value);
                break;
            case EFormat.E_TEXT:
                text = Localization.Get(Convert.ToString(saved));
                break;
            case EFormat.E_PLUSONE:
                text = (value + 1).ToString();
                break;
            default:
                text = value.ToString();
                break;
        }
        GetComponent<UILabel>().text = text;
    }
}
