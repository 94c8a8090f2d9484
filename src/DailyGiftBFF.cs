/*
 * Daily gift popup with one DailyGiftItemBFF for each of five days, localization keys for each
 * lottery gift name, a lottery popup and a stored _today string. It overrides ShowPopup and the
 * back action of AbstractValbezoPopup.
 */
using System;
using UnityEngine;
using Valbezo;
using Valbezo.Game;

[Serializable]
public class LotteryGiftNameLocKey
{
	public string supplies;
	public string fieldRepair;
	public string ammoRecovery;
	public string areaBombing;
	public string incendiaryBombing;
	public string dollar;
}

public class DailyGiftBFF : AbstractValbezoPopup
{
	public DailyGiftItemBFF day1;
	public DailyGiftItemBFF day2;
	public DailyGiftItemBFF day3;
	public DailyGiftItemBFF day4;
	public DailyGiftItemBFF day5;
	public LotteryGiftNameLocKey lotteryGiftNameLocKey;
	public PopupLotteryBFF popupLottery;

	private string _today;
	private int _day;

	const string kDateKey = "DailyGiftDate";
	const string kDayKey = "DailyGiftDay";
	const string kDateFormat = "yyyy-MM-dd";

	/// <summary>
	/// Once a day: the streak goes on the day after the last gift and starts over after a missed
	/// day or the fifth day.
	/// </summary>
	public override void ShowPopup(object[] args)
	{
		DateTime now = DateTime.Now;
		_today = ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kDateKey, "");
		if (_today == now.ToString(kDateFormat))
		{
			OnFinish();
			return;
		}
		_day = _today == now.AddDays(-1).ToString(kDateFormat) ? (ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kDayKey, 0) + 1) % 5 : 0;
		_today = now.ToString(kDateFormat);
		DailyGiftItemBFF[] days = Days;
		for (int i = 0; i < days.Length; i++)
		{
			days[i].Init();
			if (i < _day)
			{
				days[i].UpdatePreviousDay();
			}
			else if (i == _day)
			{
				days[i].InitNewGift();
			}
		}
	}

	private void OnAcceptClick()
	{
		DailyGiftItemBFF gift = Days[_day];
		switch (gift.DailyGift)
		{
			case DailyGiftItemBFF.DailyGiftBFF.E_SMALL_LOTTERY:
			case DailyGiftItemBFF.DailyGiftBFF.E_BIG_LOTTERY:
				popupLottery.DailyGiftName = gift.dailyGiftName;
				popupLottery.args = new object[] { gift.DailyGift };
				popupLottery.Show();
				break;
			case DailyGiftItemBFF.DailyGiftBFF.E_DOLLARS:
				Shop.Instance.AddMoney(PopupLotteryBFF.LotteryDollars());
				break;
			default:
				((ShopItem)Shop.kShopData[StaticGameData.airSupportItemNames[(int)gift.AirSupportGift]]).Give(1, false);
				break;
		}
		ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kDateKey, _today);
		ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kDayKey, _day);
		ValbezoGame.SaveGame();
		OnFinish();
	}

	/// <summary>
	/// Back takes the gift too, so it is never lost.
	/// </summary>
	public override void OnBackActionCalled()
	{
		OnAcceptClick();
	}

	private DailyGiftItemBFF[] Days
	{
		get
		{
			return new DailyGiftItemBFF[] { day1, day2, day3, day4, day5 };
		}
	}
}
