using UnityEngine;

/// <summary>
/// Asks the player to review the game on the store.
/// </summary>
public class ReviewPopup : MonoBehaviour, IGalaxyPopup
{
    public void Init()
    {
        Valbezo.RateThisApp.Instance.LaunchRateThisApp();
    }
}
