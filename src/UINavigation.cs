using UnityEngine;

/// <summary>
/// Navigation button of a menu screen; the screens hold their back, options and Facebook
/// navigations. A click switches from the current screen to the destination, or back to the
/// previous screen when no destination is set.
/// </summary>
public class UINavigation : MonoBehaviour
{
    [SerializeField]
    private UIPanel _destination;

    [SerializeField]
    private ETransitionType _transitionType;

    void OnClick()
    {
        UIPanel destination = _destination != null ? _destination : NavigationManager.PreviousScreen;
        if (destination != null)
        {
            NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, destination, _transitionType);
        }
    }
}
