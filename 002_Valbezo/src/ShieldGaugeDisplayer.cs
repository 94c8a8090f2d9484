using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI gauges: the current shield, the shield after a heal, warning sprites and a countdown label.
/// </summary>
public class ShieldGaugeDisplayer : MonoBehaviour
{
    [SerializeField]
    private UIFilledSprite _shieldHpGauge;
    [SerializeField]
    private UIFilledSprite _shieldHpGaugeAfterHeal;

    [SerializeField]
    private List<UISprite> _shieldWarning;

    [SerializeField]
    private UILabel _shieldTimer;

    [SerializeField]
    private UIButtonMessage _shieldRepairPopupButton;

    [SerializeField]
    private AbstractValbezoPopup _shieldRepairPopup;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void LaunchPopup()
    {
    }
}
