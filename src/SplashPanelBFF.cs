/*
 * On the first enable in a run it marks the splash as seen, makes its panel the initial screen and
 * shows the splash interstitial. Later enables hide it and go straight to _GoDirectlyToThatPanel,
 * activating it, making it the initial screen and broadcasting onSwitchMiddle then
 * onSwitchFinished to it.
 */
using UnityEngine;

public class SplashPanelBFF : MonoBehaviour
{
    /// <summary>
    /// Static and not saved, so it resets only when the app restarts.
    /// </summary>
    private static bool _bSplashScreenDisplayed;

    public UIPanel _GoDirectlyToThatPanel;

    public void OnEnable()
    {
        if (!_bSplashScreenDisplayed)
        {
            _bSplashScreenDisplayed = true;
            NavigationManager.SetInitialScreen(GetComponent<UIPanel>());
            Valbezo.Ads.Instance.ShowSplashInterstitial(null);
            return;
        }
        // Seen once in this run already: straight to the next screen.
        gameObject.SetActive(false);
        NavigationManager.SetActiveState(_GoDirectlyToThatPanel.transform, true);
        NavigationManager.SetInitialScreen(_GoDirectlyToThatPanel);
        _GoDirectlyToThatPanel.BroadcastMessage("onSwitchMiddle", SendMessageOptions.DontRequireReceiver);
        _GoDirectlyToThatPanel.BroadcastMessage("onSwitchFinished", SendMessageOptions.DontRequireReceiver);
    }
}
