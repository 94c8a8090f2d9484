using System;
using UnityEngine;
using Valbezo;

/// <summary>
/// Asks the player to review the game on the store.
/// </summary>
public class ReviewPopup : MonoBehaviour, IGalaxyPopup
{
    public void Init()
    {
        RateThisApp.Instance.LaunchRateThisApp();
    }
}
