/*
 * Shows the shield kept between missions in the UI every frame: a fill gauge, a second gauge
 * previewing the next heal, warning sprites, and a countdown to the next heal while the shield is
 * below its maximum. The repair button is wired to LaunchPopup by name.
 */
using System.Collections.Generic;
using UnityEngine;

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
        _shieldRepairPopupButton.target = gameObject;
        _shieldRepairPopupButton.functionName = "LaunchPopup";
    }

    // Update is called once per frame
    void Update()
    {
        int hp = ShieldManager.ShieldHp;
        float max = ShieldManager.maxBunkerShieldHp;
        // max is a float, so the division is not an integer one; 40 out of 100 fills 0.4.
        _shieldHpGauge.fillAmount = hp / max;
        // Previews the next heal, capped at full: 40 with a heal of 1 gives 0.41.
        _shieldHpGaugeAfterHeal.fillAmount = Mathf.Min(hp + ShieldManager.healAmount, max) / max;
        foreach (UISprite warning in _shieldWarning)
        {
            warning.enabled = hp < max;
        }
        System.TimeSpan timeBeforeNextHeal = ShieldManager.TimeBeforeNextHeal;
        // Shows only minutes and seconds.
        _shieldTimer.text = hp < max ? string.Format("{0:00}:{1:00}", timeBeforeNextHeal.Minutes, timeBeforeNextHeal.Seconds) : "";
    }

    private void LaunchPopup()
    {
        _shieldRepairPopup.Show();
    }
}
