/*
 * SerializedPriceEntry holding a serialized lottery popup and overriding ExtraBuyButtonClick.
 */
using UnityEngine;

public class BigLotteryPriceItemBFF : SerializedPriceEntry
{
	[SerializeField]
	private AbstractValbezoPopup popupLottery;

	protected override void ExtraBuyButtonClick()
	{
		popupLottery.args = new object[] { DailyGiftItemBFF.DailyGiftBFF.E_BIG_LOTTERY };
		popupLottery.Show();
	}
}
