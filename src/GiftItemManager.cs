/*
 * Keeps a static instance reference, a tutorial-ended flag and a pending-offer flag, and exposes
 * ShowBrandBoostItem as a callback other code can assign.
 */
using UnityEngine;
using System;
using Valbezo.Debug;
using Valbezo;

public class GiftItemManager : MonoBehaviour {

    private bool _tutoHasEnded = false;

    private static GiftItemManager _instance = null;

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        CheckEndedTuto();
        // The menus load again after a mission: the gift item is then offered once.
        _shouldDisplayOffer = MainMenuScreenBFF.fromMissions;
    }

    public static GiftItemManager Instance
    {
        get { return _instance; }
    }

    public System.Action ShowBrandBoostItem;

    private void CheckEndedTuto()
    {
        _tutoHasEnded = !TutoManager.ShouldLaunchTutoMission1 && !TutoManager.ShouldLaunchTutoMission2;
    }

    // -----------------------------------------------------------------------------------------
    public void BackFromInGame()
    {
        CheckEndedTuto();
        if (_tutoHasEnded && _shouldDisplayOffer)
        {
            _shouldDisplayOffer = false;
            if (ShowBrandBoostItem != null)
            {
                ShowBrandBoostItem();
            }
        }
    }

    private bool _shouldDisplayOffer = false;
}
