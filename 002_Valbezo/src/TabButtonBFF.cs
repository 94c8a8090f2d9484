using UnityEngine;

public class TabButtonBFF : MonoBehaviour
{
    /// <summary>
    /// E_CURRENT is 0, so it is the value of _state before State is ever set.
    /// </summary>
    private TabButtonBFF.EButtonState _state;

    public TabButtonBFF.EButtonState State
    {
        set
        {
        }
    }

    public void OnClick()
    {
    }

    public enum EButtonState
    {
        E_CURRENT,
        E_CLICKABLE,
        E_DISABLED
    }
}
