using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Armor purchase popup built on the AbstractValbezoPopup hooks.
/// </summary>
public class PopupArmorPurchase : AbstractValbezoPopup
{
    private bool _wasPausedBeforeShowPopup;

    [SerializeField]
    private UIButton _buttonOk;

    [SerializeField]
    private GameObject _tutoObject;

    [SerializeField]
    private GameObject _inAppObject;

    private bool _isInTuto;

    private void OnClickOK()
    {
    }

    public override void UpdateSpecific()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    /// <summary>
    /// Public static, so one reference is shared by every popup and by other classes. It is null
    /// until assigned.
    /// </summary>
    public static BriefPanelBFF fakeBrief = null;

    private void CheckShieldHp(Bunker b)
    {
    }

    public override void OnBackActionCalled()
    {
    }
}
