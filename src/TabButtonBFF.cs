using UnityEngine;

public class TabButtonBFF : MonoBehaviour
{
    /// <summary>
    /// E_CURRENT is 0, so it is the value of _state before State is ever set.
    /// </summary>
    private TabButtonBFF.EButtonState _state;

    public TabButtonBFF.EButtonState State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            // greyed when disabled; only a clickable tab takes touches
            GetComponent<UIButton>().isEnabled = _state != EButtonState.E_DISABLED;
            GetComponent<Collider>().enabled = _state == EButtonState.E_CLICKABLE;
        }
    }

    // The UINavigation beside it switches to the tab's screen
    public void OnClick()
    {
        if (_state == EButtonState.E_CLICKABLE)
        {
            TabManagerBFF.Instance.SetCurrentTabButton(this);
        }
    }

    public enum EButtonState
    {
        E_CURRENT,
        E_CLICKABLE,
        E_DISABLED
    }
}
