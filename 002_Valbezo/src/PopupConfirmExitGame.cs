/*
 * Exit confirmation popup that pairs a target GameObject with one method name for yes and another
 * for no.
 */
using UnityEngine;

public class PopupConfirmExitGame : AbstractValbezoPopup
{

    public UILabel titleLabel;
    public UILabel descLabel;
    public GameObject _target;
    public string _targetYesFunctionName;
    public string _targetNoFunctionName;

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
