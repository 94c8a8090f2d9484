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
    }

    public override void ShowPopup(object[] args)
    {
    }

    public override void OnBackActionCalled()
    {
    }

}
