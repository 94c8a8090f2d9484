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

	private void Start()
	{
	}

	public void Init()
	{
	}

	public void UpdatePreviousDay()
	{
	}

	public void InitNewGift()
	{
	}

	public void SetChecked(int check)
	{
	}

	private void DisplayGift(DailyGiftBFF dailygift)
	{
	}
}
