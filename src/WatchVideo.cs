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

    // Saved once the player has read the free coins tutorial
    const string kTutoFreeSeenKey = "WatchVideoTutoFreeSeen";

    ERewardedAdsType RewardedAdsType
    {
        get { return _offerWall ? ERewardedAdsType.OfferWall : ERewardedAdsType.Video; }
    }

    void OnWatchVideoClick()
    {
        if (PlayerPrefs.GetInt(kTutoFreeSeenKey, 0) == 0)
        {
            NotificationsManager.PushLayer(_tutoFree);
            return;
        }
        Ads.Instance.ShowRewardedAds(RewardedAdsType, true, CallbackToCheckCoins);
    }

    void OnEnable()
    {
        Ads.Instance.CacheOffer(RewardedAdsType, available => _toBeSetInactiveIfNoFreeCoins.SetActive(available));
    }

    void OnTutoOkClick()
    {
        PlayerPrefs.SetInt(kTutoFreeSeenKey, 1);
        PlayerPrefs.Save();
        _tutoFree.OnFinish();
        OnWatchVideoClick();
    }

    void CallbackToCheckCoins(bool result)
    {
        if (result)
        {
            Ads.Instance.CheckRewardedCoinsOnAds(RewardedAdsType, CallbackToSaveCoins);
        }
    }

    // The coins the providers owe are given and saved, then spent on the providers so they are
    // not paid twice.
    static public void CallbackToSaveCoins(System.Collections.Generic.List<Valbezo.OfferData> list)
    {
        int amount = 0;
        foreach (OfferData offer in list)
        {
            amount += offer.Amount;
        }
        if (amount <= 0)
        {
            return;
        }
        Shop.Instance.AddMoney(amount);
        ValbezoGame.SaveGame();
        Ads.Instance.SpendRewardCoins(list);
        CoinsPopupManager.DisplayHasWatchVideo(amount);
    }
}
