/*
 * Formats a saved stat named by _saveEntry as money, integer, time, text or plus-one, chosen in
 * the Inspector.
 */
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

    public void Init()
    {
    }
}
