/*
 * Daily gift popup with one DailyGiftItemBFF for each of five days, localization keys for each
 * lottery gift name, a lottery popup and a stored _today string. It overrides ShowPopup and the
 * back action of AbstractValbezoPopup.
 */
using System;
using UnityEngine;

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

	public override void ShowPopup(object[] args)
	{
	}

	private void OnAcceptClick()
	{
	}

	public override void OnBackActionCalled()
	{
	}
}
