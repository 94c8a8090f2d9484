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
        if (!_wasPausedBeforeShowPopup)
        {
            InGameScene.Resume();
        }
        if (fakeBrief != null)
        {
            fakeBrief.HasExitedArmorPurchase();
        }
        OnFinish();
    }

    public override void UpdateSpecific()
    {
        CheckShieldHp(InGameScene.Instance.BunkerInstance);
    }

    /// <summary>
    /// The tutorial opens the popup from a fake brief and shows its own part; the player must
    /// repair before leaving it.
    /// </summary>
    public override void ShowPopup(object[] args)
    {
        _wasPausedBeforeShowPopup = InGameScene.Paused;
        InGameScene.Pause();
        _isInTuto = fakeBrief != null;
        _tutoObject.SetActive(_isInTuto);
        _inAppObject.SetActive(!_isInTuto);
        CheckShieldHp(InGameScene.Instance.BunkerInstance);
    }

    /// <summary>
    /// Public static, so one reference is shared by every popup and by other classes. It is null
    /// until assigned.
    /// </summary>
    public static BriefPanelBFF fakeBrief = null;

    private void CheckShieldHp(Bunker bunker)
    {
        _buttonOk.isEnabled = !_isInTuto || ShieldManager.ShieldHp >= ShieldManager.maxBunkerShieldHp;
    }

    public override void OnBackActionCalled()
    {
        if (_buttonOk.isEnabled)
        {
            OnClickOK();
        }
    }
}
