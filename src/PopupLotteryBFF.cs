/*
 * A daily-gift lottery box. ShowPopup takes the gift kind from args[0], hides every gift sprite
 * and shows the small or big closed box, with the title taken from DailyGiftName at that moment.
 * The first OK or back press rolls a gift from the table for that box size, swaps the box for the
 * gift's sprite and grants it: dollars, one air-support shop item, or a war goody whose board
 * opens when WarGoodiesManager reports it earned. The next press calls OnFinish.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using Valbezo;

/// <summary>
/// Per-gift values passed in LotteryGift order to WarGoodiesManager.RandomIndex, whose returned
/// index is cast back to LotteryGift, so the field order must match that enum.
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

    private DailyGiftItemBFF.DailyGiftBFF _dailyGift;
    private AirSupportManager.EDropType _airSupportGift;
    private string _dailyGiftName;
    private bool _isALottery;

    public string DailyGiftName
    {
        set
        {
            _dailyGiftName = value;
        }
    }

    /// <summary>
    /// Dollars a lottery gives: the constant plus a roll of the dice, in steps.
    /// </summary>
    public static int LotteryDollars()
    {
        // Example: constant 100, dice 50, step 10 gives Range(0, 6), an int roll of 0 to 5, so 100
        // to 150 in tens. The division is integer, so dice 55 still tops out at 150, and the step
        // must not be zero.
        return StaticGameData.formulaConstantForLotteryDollarReward + UnityEngine.Random.Range(0, StaticGameData.formulaDiceForLotteryDollarReward / StaticGameData.formulaStepForLotteryDollarReward + 1) * StaticGameData.formulaStepForLotteryDollarReward;
    }

    /// <summary>
    /// args[0] is the lottery size (E_SMALL_LOTTERY or E_BIG_LOTTERY); its closed box is shown.
    /// </summary>
    public override void ShowPopup(object[] args)
    {
        // args[0] must be a boxed DailyGiftBFF; a value that is neither lottery size shows no box,
        // and the later roll then uses the small table.
        _dailyGift = (DailyGiftItemBFF.DailyGiftBFF)args[0];
        _isALottery = true;
        title.text = _dailyGiftName;
        description.text = "";
        // Clears the gift sprite left on by a previous opening.
        foreach (UISprite sprite in GiftSprites)
        {
            sprite.enabled = false;
        }
        smallLottery.enabled = _dailyGift == DailyGiftItemBFF.DailyGiftBFF.E_SMALL_LOTTERY;
        bigLottery.enabled = _dailyGift == DailyGiftItemBFF.DailyGiftBFF.E_BIG_LOTTERY;
    }

    private void GiveLotteryGift(LotteryGift lotteryGift)
    {
        switch (lotteryGift)
        {
            case LotteryGift.E_DOLLARS:
                int amount = LotteryDollars();
                Shop.Instance.AddMoney(amount);
                description.text = amount.ToString();
                break;
            case LotteryGift.E_WARGOODIE:
                // Subscribing before the call lets the handler catch the earned event even if the
                // manager raises it during GiveAWarGoody.
                WarGoodiesManager.WarGoodyHasBeenEarned += WarGoodyHasBeenEarned;
                WarGoodiesManager.Instance.GiveAWarGoody();
                break;
            default:
                // The first five LotteryGift values are cast by number to EDropType and used as an
                // index into airSupportItemNames, so all three orders must line up.
                _airSupportGift = (AirSupportManager.EDropType)lotteryGift;
                ((ShopItem)Shop.kShopData[StaticGameData.airSupportItemNames[(int)_airSupportGift]]).Give(1, false);
                break;
        }
    }

    private void WarGoodyHasBeenEarned(int collectionIndex, int warGoodyIndex)
    {
        // Removes itself on the first event so war goodies earned later elsewhere do not open this
        // board.
        WarGoodiesManager.WarGoodyHasBeenEarned -= WarGoodyHasBeenEarned;
        // A board opened from a lottery has no one to call back when it closes
        _warGoodiesPopup[collectionIndex].args = new object[] { collectionIndex, warGoodyIndex, null, null };
        // _warGoodiesPopup needs one popup per collection index the manager can report.
        _warGoodiesPopup[collectionIndex].Show();
    }

    /// <summary>
    /// The first click opens the lottery and gives its gift, the next one closes the popup.
    /// </summary>
    private void OnOpenClick()
    {
        // _isALottery is false once the gift has been given, so this press only closes.
        if (!_isALottery)
        {
            OnFinish();
            return;
        }
        _isALottery = false;
        // Only E_BIG_LOTTERY uses the big table; every other gift kind rolls on the small one.
        LotteryProbablity table = _dailyGift == DailyGiftItemBFF.DailyGiftBFF.E_BIG_LOTTERY ? bigLotteryProbability : smallLotteryProbability;
        LotteryGift lotteryGift = (LotteryGift)WarGoodiesManager.RandomIndex(table.supplies, table.fieldRepair, table.ammoRecovery, table.areaBombing, table.incendiaryBombing, table.dollar, table.wargoodie);
        smallLottery.enabled = false;
        bigLottery.enabled = false;
        // GiftSprites is in LotteryGift order, so the rolled value indexes its own sprite.
        GiftSprites[(int)lotteryGift].enabled = true;
        GiveLotteryGift(lotteryGift);
    }

    public override void OnBackActionCalled()
    {
        OnOpenClick();
    }

    /// <summary>
    /// The gift sprites in LotteryGift order.
    /// </summary>
    private UISprite[] GiftSprites
    {
        get
        {
            return new UISprite[] { airSupportSuppliesSprite, airSupportHealthSprite, airSupportAmmoSprite, airSupportExplosiveSprite, airSupportBurningSprite, dollars, warGoodie };
        }
    }

    /// <summary>
    /// Shares its order with the LotteryProbablity fields and GiftSprites; the first five values
    /// are also cast to EDropType.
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
