/*
 * MonoBehaviour holding a visibility flag, with an OnEnable handler.
 */
using UnityEngine;

public class ButtonContinueBFF : MonoBehaviour
{
	private bool _bIsVisible;

	private void OnEnable()
	{
		// Shown when the armory was opened from the briefing: it leads back to the mission.
		_bIsVisible = NavigationManager.CurrentScreen != null && NavigationManager.CurrentScreen.GetComponentInChildren<BriefPanelBFF>(true) != null;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(_bIsVisible);
		}
	}
}
