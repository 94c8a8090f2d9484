/*
 * Popup with a title, a description and an OK button; it records whether play was paused before it
 * opened.
 */
using UnityEngine;

public class SimpleTextPopup : AbstractValbezoPopup
{

    public UILabel titleLabel;
    public UILabel descLabel;

    private bool _wasPausedBeforeShowPopup = false;

    void OnClickOK()
    {
        if (!_wasPausedBeforeShowPopup)
        {
            InGameScene.Resume();
        }
        OnFinish();
    }

    // args: title key, description key
    public override void ShowPopup(object[] args)
    {
        Localiser.Instance.UpdateLocalize(titleLabel, (string)args[0]);
        Localiser.Instance.UpdateLocalize(descLabel, (string)args[1]);
        _wasPausedBeforeShowPopup = InGameScene.Paused;
        InGameScene.Pause();
    }

    public override void OnBackActionCalled()
    {
        OnClickOK();
    }

}
