using UnityEngine;
using Valbezo;

/// <summary>
/// Tutorial step that highlights one soldier and explains cover. Delays and highlight size come
/// from the Inspector.
/// </summary>
public class TutoCover : TutoManager
{
	#region Attributes
	// The soldier highlighted
	private Character _theCharacter;
	
	// Configuration
	[SerializeField]
	private float _timeBeforeCoverPopup;

	[SerializeField]
	private NarrativeTextInfo _narrativeTextCover;

	[SerializeField]
	private PopupTutoBFF _popupTutoCover;

	[SerializeField]
	private float _highlightedZoneSize;

	[SerializeField]  
	private float _timeBeforeRemovingHighlight;

	[SerializeField]
	private float _timeBeforeLaunchingFirstWave;
	#endregion
	
	#region Unity Callback Functions
	
	protected override void ExtraStart()
	{

	}

	private void SceneIsReady() {
		
	}
	
	private void MoveToCharacter() {
		
	}
	
	private void DisplayCoverPopup() {
	}
	
	private void DisplayNarrativeCover() {
	}
	
	private void RemoveHighlight() {
	}
	
	private void FinishTuto() {
	}
	#endregion
}
