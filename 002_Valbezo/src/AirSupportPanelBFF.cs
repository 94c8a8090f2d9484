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
