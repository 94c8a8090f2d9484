using UnityEngine;

/// <summary>
/// Splash panel entry point.
/// </summary>
public class SplashPanelBFF : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag persists across re-enables and scene loads until the app restarts.
    /// </summary>
    private static bool _bSplashScreenDisplayed;

    public UIPanel _GoDirectlyToThatPanel;

    public void OnEnable()
    {
    }
}
