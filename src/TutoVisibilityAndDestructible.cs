/*
 * Tutorial on visibility and destructible objects. On scene ready it spawns a health crate and
 * pattern bonuses, and summons a bridge offset from an object found by name. When the crate
 * finishes moving, a popup and text ask the player to shoot it, with a marker under it. Tap shots
 * that do not fire repeat the text, while a fired shot waits for the crate to be consumed. The
 * bridge lesson follows the bridge's move, and the first hit on the bridge, at any time after
 * scene ready, ends the tutorial and queues the conclusion scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class TutoVisibilityAndDestructible : TutoManager
{
	#region Unity Serialize Fields

	[SerializeField]
	private GameObject _cratePrefab;
	/// <summary>
	/// Not serialized: set to the spawned health crate in SceneIsReady.
	/// </summary>
	private GameObject _localCrate;
    [SerializeField]
    private CratePattern _cratePattern;

    [SerializeField]
	private float _timeBeforeVisibilityTuto;
	[SerializeField]
	private NarrativeTextInfo _narrativeTextVisibility;
	[SerializeField]
	private PopupTutoBFF _popupTutoVisibility;
    [SerializeField]
    private float _highlightedZoneSize;
    [SerializeField]
	private NarrativeTextInfo _narrativeTextNoVisibility;
    [SerializeField]
    private NarrativeTextInfo _narrativeTextWellDoneVisibility;
    [SerializeField]
    private float _timeBeforeDestructibleTuto;
    [SerializeField]
	private NarrativeTextInfo _narrativeTextDestructible;
	[SerializeField]
	private PopupTutoBFF _popupTutoDestructible;
    [SerializeField]
    private NarrativeTextInfo _narrativeTextWellDoneDestructible;
    [SerializeField]
    private float _timeBeforeFirstWave;

    #endregion Unity Serialize Fields

    private DestroyableObjects            _theBridge;
    private SceneDownlight.Pastille 		  _thePastilleUnderTheCrate;

    public override void ResultScreenAction()
    {
		GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO1_CONCLUSION);
	}

	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
	}

	protected override void ExtraStart()
	{
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	private void SceneIsReady()
	{
        CrateManager						sBonusSpawner		= GameData.GetInstance().GetInGameSceneAccessor().GetBonusSpawnerAccessor();

		this._localCrate					= sBonusSpawner.Spawn("crate_heal", Hittable.EKind.E_KIND_ENVIRONMENT);
		sBonusSpawner.AlsoSpawnBonusFromPattern(this._cratePattern.name);

		this._localCrate.GetComponent<FollowPath>().OnMoveToFinishedEvent += this.MoveToCrate;
		// GameObject.Find looks the object up by name and returns null when none exists, which
		// would make the next line throw.
		GameObject destroyableObject		= GameObject.Find("destroyableCloud_v2");
		Vector2 bridgePosition					= destroyableObject.transform.position;
		// The bridge is placed 24 units to the right of the found object; the size and last
		// argument are passed to summonBridge as they are.
		bridgePosition.x					+= 24.0f;
		this._theBridge						= GameData.GetInstance().GetInGameSceneAccessor().GetBunkerAccessor().GetDestroyableObjectsAccessor().summonBridge(bridgePosition, new Vector2(4.0f, 16.0f), 0.25f);
		// The hit handler is attached now, before any lesson, so hitting the bridge early already
		// ends the tutorial.
		this._theBridge.GetComponent<Hittable>().HitEvent += this.DammagedTheBridge;
    }
	
	private void MoveToCrate()
	{
		this._localCrate.GetComponent<FollowPath>().OnMoveToFinishedEvent -= this.MoveToCrate;
		this.Wait(1.0f, this.DisplayVisibilityPopup);
	}
	
	private void DisplayVisibilityPopup()
	{
		this.DisplayPopup(this._popupTutoVisibility, this.DisplayNarrativeVisibility);
	}
	
	private void DisplayNarrativeVisibility()
	{
		this.DisplayNarrativeText(this._narrativeTextVisibility, "Full visibility");
        this._thePastilleUnderTheCrate = SceneDownlight.Pastille.EmitPastille(this._localCrate.transform.position, 0);
		this._thePastilleUnderTheCrate.isUsingMouseClicking = true;
		GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().tapShoot += this.AttemptToShootTheCrate;
	}

    private void AttemptToShootTheCrate(WeaponTapProjectile.ENoShootCause eNoShootCause)
    {
        // On any shot not fired the text is shown again and the handler keeps listening. A fired
        // shot removes the marker and waits for the crate to be consumed.
        if (eNoShootCause != WeaponTapProjectile.ENoShootCause.E_NONE)
        {
			this.DisplayNarrativeText(this._narrativeTextVisibility, "Full visibility");
		}
		else
		{
			Destroy(this._thePastilleUnderTheCrate.gameObject);
			GameData.GetInstance().GetInGameSceneAccessor().GetFirearms().GetCurrentProjectile().tapShoot -= this.AttemptToShootTheCrate;
			var healthBonus = this._localCrate.GetComponent<BonusBehavior>();
			// Consuming the crate is what leads to the well-done text and then the bridge step.
			healthBonus.OnConsumedEvent += this.DisplayNarrativeWellDoneVisibility;
		}
    }

    private void DisplayNarrativeWellDoneVisibility(Hittable sender)
    {
		this.DisplayNarrativeText(this._narrativeTextWellDoneVisibility, "Well done, rookie");
		this.Wait(1.0f, this.MoveToBridge);
	}

	private void MoveToBridge()
    {
		// The destructible popup waits for the bridge's move to finish.
		this._theBridge.OnMoveToFinishedEvent += DisplayDestructiblePopup;
	}
	
	private void DisplayDestructiblePopup()
	{
		this.DisplayPopup(this._popupTutoDestructible, this.DisplayNarrativeDestructible);
	}
	
	private void DisplayNarrativeDestructible()
	{
		this.DisplayNarrativeText(this._narrativeTextDestructible, "Two way bridge");
        var pastilleUnderTheBridge = SceneDownlight.Pastille.EmitPastille(this._theBridge.transform.position, 0);
		pastilleUnderTheBridge.isUsingMouseClicking = true;
	}

	private void DammagedTheBridge(Hittable sender)
    {
		this._theBridge.GetComponent<Hittable>().HitEvent -= this.DammagedTheBridge;
		// Detaches after the first hit and waits 2 s before finishing.
		this.Wait(2.0f, this.FinishTuto);
	}

	private void FinishTuto()
    {
		float									time;

		this.HideNarrativeText();
		// Three seconds are taken off the configured delay, clamped at 0: a value of 5 gives 2,
		// and a value of 2 gives 0.
		time									= this._timeBeforeFirstWave - 3;
		if (time < 0)
			time								= 0;
        this.Wait(time, () => GameData.GetFrameworkInstance().FlowSystem.Queue(ESceneList.SCENE_TUTO1_CONCLUSION));
	}
}
