/*
 * Waits for the scene to be ready, then for the first character spawned through the wave manager,
 * and takes it through a timed chain: the soldier is highlighted with a pastille, the camera moves
 * to it, the cover popup and narrative show, the highlight is removed, and finally the next wave
 * starts. Each step starts the next one through Wait or a completion callback.
 */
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
	private SceneDownlight.Pastille _pastille;
	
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
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
		SpawnPoint.characterIsSpawned -= this.CharacterHasSpawn;
	}

	private void SceneIsReady() {
		GameData.GetInstance().GetInGameSceneAccessor().GetBuildingsInfectionAccessor().OnSpawnCharacterEvent += this.CharacterHasSpawn;
	}

	// The first soldier to come out is the one shown
	private void CharacterHasSpawn(SpawnPoint spawnPoint, Character character) {
		// Unsubscribed at once, so only the first character spawned after the scene is ready gets
		// shown.
		GameData.GetInstance().GetInGameSceneAccessor().GetBuildingsInfectionAccessor().OnSpawnCharacterEvent -= this.CharacterHasSpawn;
		this._theCharacter = character;
		this.Wait(this._timeBeforeCoverPopup, this.MoveToCharacter);
	}
	
	private void MoveToCharacter() {
		// Set before EmitPastille, which reads the radius when it builds the pastille: a size of 3
		// gives a pastille 6 units across.
		SceneDownlight.Instance.SetRadius(this._highlightedZoneSize);
		this._pastille = SceneDownlight.Pastille.EmitPastille(this._theCharacter.transform.position, 0);
		SceneDownlight.Instance.AddHighlighted(this._theCharacter.gameObject);
		// The popup waits for the camera to arrive, through MoveTo's callback.
		CameraController.Instance.MoveTo(this._theCharacter.transform.position, this.DisplayCoverPopup);
	}
	
	private void DisplayCoverPopup() {
		this.DisplayPopup(this._popupTutoCover, this.DisplayNarrativeCover);
	}
	
	private void DisplayNarrativeCover() {
		this.DisplayNarrativeText(this._narrativeTextCover, "TutoCover - Cover");
		this.Wait(this._timeBeforeRemovingHighlight, this.RemoveHighlight);
	}
	
	private void RemoveHighlight() {
		SceneDownlight.Instance.RemoveHighlighted(this._theCharacter.gameObject);
		// The pastille fades out over half a second, and SceneDownlight destroys it once its ratio
		// reaches 0.
		SceneDownlight.Instance.RemovePastilleWithFade(this._pastille);
		this.Wait(this._timeBeforeLaunchingFirstWave, this.FinishTuto);
	}
	
	private void FinishTuto() {
		this.HideNarrativeText();
		GameData.GetInstance().GetInGameSceneAccessor().GetWaveManagerAccessor().Next();
	}
	#endregion
}
