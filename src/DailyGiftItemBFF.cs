/*
 * One day's gift slot: serializable integer chances for each gift kind and each air-support drop,
 * plus a background, name label, check and cross sprites and one sprite per gift kind. The chosen
 * gift kind and air-support drop are kept in private fields.
 */
using System;
using UnityEngine;

[Serializable]
public class AirSupportDailyGiftProbablity
{
	public int supplies;
	public int fieldRepair;
	public int ammoRecovery;
	public int areaBombing;
	public int incendiaryBombing;
}

[Serializable]
public class DailyGiftProbability
{
	public int smallLottery;
	public int bigLottery;
	public int dollars;
	public int airSupport;
}

public class DailyGiftItemBFF : MonoBehaviour
{
	/// <summary>
	/// Gift kinds with fixed values 0 to 3, stored in _dailyGift.
	/// </summary>
	public enum DailyGiftBFF
	{
		E_SMALL_LOTTERY = 0,
		E_BIG_LOTTERY = 1,
		E_DOLLARS = 2,
		E_AIR_SUPPORT = 3
	}

	public string dailyGiftName;
	public DailyGiftProbability dailyGiftPercentage;
	public AirSupportDailyGiftProbablity airSupportPercentage;
	public UISprite background;
	public UILabel giftName;
	public UISprite checkSprite;
	public UISprite crossSprite;
	public UISprite smallLotterySprite;
	public UISprite bigLotterySprite;
	public UISprite dollars;
	public UISprite airSupportSuppliesSprite;
	public UISprite airSupportAmmoSprite;
	public UISprite airSupportExplosiveSprite;
	public UISprite airSupportBurningSprite;
	public UISprite airSupportHealthSprite;

	private DailyGiftBFF _dailyGift;
	private AirSupportManager.EDropType _airSupportGift;

	public DailyGiftBFF DailyGift
	{
		get
		{
			return _dailyGift;
		}
	}

	public AirSupportManager.EDropType AirSupportGift
	{
		get
		{
			return _airSupportGift;
		}
	}

	private void Start()
	{
		giftName.text = Localization.instance.Get(dailyGiftName);
	}

	public void Init()
	{
		SetChecked(0);
		foreach (UISprite sprite in GiftSprites)
		{
			sprite.enabled = false;
		}
	}

	public void UpdatePreviousDay()
	{
		SetChecked(1);
	}

	public void InitNewGift()
	{
		_dailyGift = (DailyGiftBFF)WarGoodiesManager.RandomIndex(dailyGiftPercentage.smallLottery, dailyGiftPercentage.bigLottery, dailyGiftPercentage.dollars, dailyGiftPercentage.airSupport);
		if (_dailyGift == DailyGiftBFF.E_AIR_SUPPORT)
		{
			_airSupportGift = (AirSupportManager.EDropType)WarGoodiesManager.RandomIndex(airSupportPercentage.supplies, airSupportPercentage.fieldRepair, airSupportPercentage.ammoRecovery, airSupportPercentage.areaBombing, airSupportPercentage.incendiaryBombing);
		}
		DisplayGift(_dailyGift);
	}

	/// <summary>
	/// 0: no mark, 1: the day's gift was taken (check), 2: the day was missed (cross).
	/// </summary>
	public void SetChecked(int check)
	{
		checkSprite.enabled = check == 1;
		crossSprite.enabled = check == 2;
	}

	private void DisplayGift(DailyGiftBFF dailygift)
	{
		GiftSprites[dailygift == DailyGiftBFF.E_AIR_SUPPORT ? (int)DailyGiftBFF.E_AIR_SUPPORT + (int)_airSupportGift : (int)dailygift].enabled = true;
	}

	/// <summary>
	/// The gift kinds in DailyGiftBFF order, the air supports last in EDropType order.
	/// </summary>
	private UISprite[] GiftSprites
	{
		get
		{
			return new UISprite[] { smallLotterySprite, bigLotterySprite, dollars, airSupportSuppliesSprite, airSupportHealthSprite, airSupportAmmoSprite, airSupportExplosiveSprite, airSupportBurningSprite };
		}
	}
}
