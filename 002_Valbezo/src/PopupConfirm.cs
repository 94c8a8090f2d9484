/*
 * Yes/no popup with title and description labels; it pairs a target GameObject with a method name
 * held as a string.
 */
using UnityEngine;

public class PopupConfirm : AbstractValbezoPopup
{

    public UILabel titleLabel;
    public UILabel descLabel;
    public UIButtonMessage yesButton;
    public GameObject _target;
    public string _targetFunctionName;

    void OnClickNo()
    {
    }

    void OnClickYes()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    public override void OnBackActionCalled()
    {
    }

}
