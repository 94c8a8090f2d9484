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

    // Menus seen per rule since its last ad, and when the last ad was shown
    private int[] _menuCounts;
    private float _lastInterstitialTime = -DelayBetweenAds;
    private string _interstitialToDisplay;

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        _menuCounts = new int[_interstitialAdsConditions.Count];
        CheckEndedTuto();
        NavigationManager.onSwitchFinishedEvent += OnSwitchFinished;
    }

    void OnDestroy()
    {
        NavigationManager.onSwitchFinishedEvent -= OnSwitchFinished;
    }

    // A rule counts the switches from its source to its destination; at its count an ad is due.
    private void OnSwitchFinished(UIPanel source, UIPanel destination)
    {
        for (int i = 0; i < _interstitialAdsConditions.Count; i++)
        {
            InterstitialCondition condition = _interstitialAdsConditions[i];
            if (condition.destinationMenu != destination)
            {
                continue;
            }
            if (condition.sourceMenu != source)
            {
                if (condition.seeingTheMenuResetTheCounter)
                {
                    _menuCounts[i] = 0;
                }
                continue;
            }
            if (++_menuCounts[i] >= condition.countMenuBetweenAds)
            {
                _menuCounts[i] = 0;
                _willDisplayInterstitial = true;
                _interstitialToDisplay = condition.interstitialName;
                ShowInterstitial();
            }
        }
    }

    // Only once the tutorial is over and the last ad is old enough
    private void ShowInterstitial()
    {
        if (!_tutoHasEnded || Time.realtimeSinceStartup - _lastInterstitialTime < DelayBetweenAds)
        {
            return;
        }
        _willDisplayInterstitial = false;
        _lastInterstitialTime = Time.realtimeSinceStartup;
        Ads.Instance.ShowInterstitial(_interstitialToDisplay, null);
    }

    private void CheckEndedTuto()
    {
        _tutoHasEnded = !TutoManager.ShouldLaunchTutoMission1 && !TutoManager.ShouldLaunchTutoMission2;
    }

    // -----------------------------------------------------------------------------------------
    public void BackFromInGame()
    {
        _missionCount++;
        CheckEndedTuto();
        if (_willDisplayInterstitial)
        {
            ShowInterstitial();
        }
    }
}
