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
        _target.SendMessage(_targetNoFunctionName);
        OnFinish();
    }

    void OnClickYes()
    {
        _target.SendMessage(_targetYesFunctionName);
        OnFinish();
    }

    // args (optional): title key, description key, target, yes method name, no method name
    public override void ShowPopup(object[] args)
    {
        // Without args the labels, target and method names stay as the Inspector set them
        if (args != null)
        {
            Localiser.Instance.UpdateLocalize(titleLabel, (string)args[0]);
            Localiser.Instance.UpdateLocalize(descLabel, (string)args[1]);
            _target = (GameObject)args[2];
            _targetYesFunctionName = (string)args[3];
            _targetNoFunctionName = (string)args[4];
        }
    }

    public override void OnBackActionCalled()
    {
        OnClickNo();
    }

}
