/*
 * Air support panel with a back button, an initialisation flag and a serialized watch-video panel.
 */
using UnityEngine;

public class AirSupportPanelBFF : MonoBehaviour
{
	public UIButton backButton;

	private bool _hasBeenInitiliazed;

	[SerializeField]
	private UIPanel _watchVideoPanel;

	private void onSwitchMiddle()
	{
		Init();
		foreach (AirSupportItemBFF item in GetComponentsInChildren<AirSupportItemBFF>(true))
		{
			item.Refresh();
		}
		// The panel offers a video while one is ready to show.
		Valbezo.Ads.Instance.CacheOffer(Valbezo.ERewardedAdsType.Video, available => _watchVideoPanel.gameObject.SetActive(available));
		Valbezo.Analytics.Instance.SendView("menu/airSupportMenu");
	}

	public void Init()
	{
		if (_hasBeenInitiliazed)
		{
			return;
		}
		_hasBeenInitiliazed = true;
		foreach (AirSupportItemBFF item in GetComponentsInChildren<AirSupportItemBFF>(true))
		{
			item.Init();
		}
	}
}
