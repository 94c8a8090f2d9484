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
        OnFinish();
    }

    // The yes button's own message calls the target
    void OnClickYes()
    {
        OnFinish();
    }

    // args (optional): title key, description key, target, method name
    public override void ShowPopup(object[] args)
    {
        // Without args the labels, target and method names stay as the Inspector set them
        if (args != null)
        {
            Localiser.Instance.UpdateLocalize(titleLabel, (string)args[0]);
            Localiser.Instance.UpdateLocalize(descLabel, (string)args[1]);
            _target = (GameObject)args[2];
            _targetFunctionName = (string)args[3];
        }
        yesButton.target = _target;
        yesButton.functionName = _targetFunctionName;
    }

    public override void OnBackActionCalled()
    {
        OnClickNo();
    }

}
