/*
 * Pairs a source menu with a destination menu and a menu count between interstitial ads; the
 * manager holds a list of these rules with tutorial, mission-count and pending-display state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valbezo;

[System.Serializable]
public class InterstitialCondition
{
    public UIPanel sourceMenu;
    public UIPanel destinationMenu;
    /// <summary>
    /// Set per rule in the Inspector, since the class is marked Serializable and the manager keeps
    /// a serialized list of them.
    /// </summary>
    public int countMenuBetweenAds;
    public bool seeingTheMenuResetTheCounter;
    // name given in prefab.name property readable on a view
    public string interstitialName;
}

public class InterstitialManager : MonoBehaviour
{
    [SerializeField]
    const float DelayBetweenAds = 300f;

    [SerializeField]
    private List<InterstitialCondition> _interstitialAdsConditions;

    private bool _tutoHasEnded = false;

    /// <summary>
    /// Static, so every manager sees the same reference; it starts null.
    /// </summary>
    private static InterstitialManager _instance = null;

    private bool _willDisplayInterstitial = false;
    /// <summary>
    /// The mission counter starts at zero for each new manager.
    /// </summary>
    private int _missionCount = 0;

    // Use this for initialization
    void Awake()
    {
    }

    private void ShowInterstitial()
    {
    }

    private void CheckEndedTuto()
    {
    }

    // -----------------------------------------------------------------------------------------
    public void BackFromInGame()
    {
    }
}
