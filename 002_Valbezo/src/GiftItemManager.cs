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
    }

    public System.Action ShowBrandBoostItem;

    private void CheckEndedTuto()
    {
    }

    // -----------------------------------------------------------------------------------------
    public void BackFromInGame()
    {
    }

    private bool _shouldDisplayOffer = false;
}
