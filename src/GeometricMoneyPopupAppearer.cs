using UnityEngine;

/// <summary>
/// Shows the starter coins popup on the first run.
/// </summary>
public class GeometricMoneyPopupAppearer : MonoBehaviour
{
    [SerializeField] private GameObject _moneyPopup;

    /// <summary>
    /// Shows the popup and records that the starter inventory was handed out.
    /// </summary>
    public void Init()
    {
        gs.ini.setBoolean(eInternalBool.kbInventoryIsInit, true);
        _moneyPopup.SetActive(true);
    }
}
