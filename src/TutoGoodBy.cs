/*
 * Closing tutorial step: once the scene is ready, it shows a farewell narrative text, waits 10
 * seconds, sets the logo scene as the next scene and activates the fade scene to get there.
 */
using static InGameScene;
using UnityEngine;

public class TutoGoodBy : TutoManager
{
	#region Unity Serialize Fields
	[SerializeField]
	private NarrativeTextInfo _narrativeTextGoodBy;
	#endregion Unity Serialize Fields

	protected override void ExtraStart()
	{
		this.WhenSceneIsReady(this.SceneIsReady);
	}

	protected override void ExtraDestroy()
	{
		InGameScene.SceneIsReadyEvent -= this.SceneIsReady;
	}

	private void SceneIsReady()
	{
		this.DisplayNarrativeText(this._narrativeTextGoodBy, "TutoGoodBy - Great job, rookie!");
		this.Wait(10.0f, this.FinishTuto);
	}

	private void FinishTuto()
	{
        Boot	sBoot			= Boot.GetInstance();
		InGameScene.nextScene = ESceneList.SCENE_LOGO;
		sBoot.ActivateScene(ESceneList.SCENE_FADE);
	}
}
