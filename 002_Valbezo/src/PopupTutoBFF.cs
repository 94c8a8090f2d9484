using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Base for PopupTutoCoverBFF, which overrides ShowPopup again.
/// </summary>
public class PopupTutoBFF : AbstractValbezoPopup
{
    private bool _wasPausedBeforeShowPopup;

    [SerializeField]
    private float _timeBeforeAllowOk;

    [SerializeField]
    private UIButton _buttonOk;

    /// <summary>
    /// One child per input kind. RefreshInputs receives both the old and the new
    /// InputStateMachine.EInputType.
    /// </summary>
    [SerializeField]
    private GameObject _specificMouseInputChild;

    [SerializeField]
    private GameObject _specificTouchInputChild;

    [SerializeField]
    private GameObject _specificPadInputChild;

    /// <summary>
    /// The target and method name are serialized, so each prefab sets its own pair. A wrong name is
    /// not caught when compiling.
    /// </summary>
    [SerializeField]
    private GameObject _target;

    [SerializeField]
    private string _targetFunctionName;

    private float _timeAccu;
    private bool _bClosePopupCalled;

    private void OnClickOK()
    {
    }

    public override void UpdateSpecific()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    private void RefreshInputs(InputStateMachine.EInputType oldInput, InputStateMachine.EInputType newInput)
    {
    }

    private void SetActiveIfNotNull(GameObject go, bool active)
    {
    }

    public override void OnBackActionCalled()
    {
    }
}
