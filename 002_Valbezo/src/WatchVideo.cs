/*
 * Button for free coins, through a video or through an offer wall when _offerWall is set. It has a
 * tutorial popup and an object to deactivate when no free coins are available. CallbackToSaveCoins
 * is static and takes a list of OfferData.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;
using Valbezo.Debug;

public class WatchVideo : MonoBehaviour
{

    [SerializeField]
    private bool _offerWall = false;

    [SerializeField]
    private AbstractValbezoPopup _tutoFree;

    [SerializeField]
    private GameObject _toBeSetInactiveIfNoFreeCoins;

    void OnWatchVideoClick()
    {
    }

    void OnEnable()
    {
    }

    void OnTutoOkClick()
    {
    }

    void CallbackToCheckCoins(bool result)
    {
    }

    static public void CallbackToSaveCoins(System.Collections.Generic.List<Valbezo.OfferData> list)
    {
    }
}
