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
	}

	public void Init()
	{
	}
}
