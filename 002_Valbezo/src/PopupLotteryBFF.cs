using System;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// [Serializable] lets Unity edit and save this plain class inside the popup's Inspector. Fields
/// follow the same order as LotteryGift.
/// </summary>
[Serializable]
public class LotteryProbablity
{
    public int supplies;
    public int fieldRepair;
    public int ammoRecovery;
    public int areaBombing;
    public int incendiaryBombing;
    public int dollar;
    public int wargoodie;
}

public class PopupLotteryBFF : AbstractValbezoPopup
{
    /// <summary>
    /// Two independently edited tables, one for each lottery size.
    /// </summary>
    public LotteryProbablity smallLotteryProbability;
    public LotteryProbablity bigLotteryProbability;

    public UILabel description;
    public UILabel title;
    public UILabel buttonLabel;
    public UISprite dollars;
    public UISprite airSupportSuppliesSprite;
    public UISprite airSupportAmmoSprite;
    public UISprite airSupportExplosiveSprite;
    public UISprite airSupportBurningSprite;
    public UISprite airSupportHealthSprite;
    public UISprite bigLottery;
    public UISprite smallLottery;
    public UISprite warGoodie;

    [SerializeField]
    private AbstractValbezoPopup[] _warGoodiesPopup;

    /// <summary>
    /// The gift state below is not serialized, so it starts at defaults for each popup instance.
    /// </summary>
    private DailyGiftItemBFF.DailyGiftBFF _dailyGift;
    private AirSupportManager.EDropType _airSupportGift;
    private string _dailyGiftName;
    private bool _isALottery;

    public string DailyGiftName
    {
        set
        {
        }
    }

    public override void ShowPopup(object[] args)
    {
    }

    private void GiveLotteryGift(LotteryGift lotteryGift)
    {
    }

    private void WarGoodyHasBeenEarned(int collectionIndex, int warGoodyIndex)
    {
    }

    private void OnOpenClick()
    {
    }

    public override void OnBackActionCalled()
    {
    }

    /// <summary>
    /// Underlying values run from 0 to 6 in declaration order. Reordering or inserting members
    /// shifts them.
    /// </summary>
    private enum LotteryGift
    {
        E_AIRSUPPORT_SUPPLIES,
        E_AIRSUPPORT_FIELDREPAIR,
        E_AIRSUPPORT_AMMO,
        E_AIRSUPPORT_AREABOMBING,
        E_AIRSUPPORT_INCENDIARYBOMBING,
        E_DOLLARS,
        E_WARGOODIE
    }
}
