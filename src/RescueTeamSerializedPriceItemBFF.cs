/*
 * Buy entry for the rescue team. Its buy click uses one owned team, starts the team's effect,
 * disables the button and starts the rescue in WaveManager. While enabled it listens for the
 * rescue-finished event, which stops the effect and re-enables the button. On scene exit or
 * destroy both subscriptions are removed, and flags keep each removal to at most once.
 */
using UnityEngine;
using Valbezo;

public class RescueTeamSerializedPriceItemBFF : SerializedPriceEntry
{
    private bool _listeningEvent;
    private bool _registeredOnExitScene;

    /// <summary>
    /// Also drops the scene-exit subscription so the static event keeps no destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        OnStartExitScene();
    }

    private void Awake()
    {
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }

    private void OnEnable()
    {
        WaveManager.RescueTeamHasFinishedEvent += HandleRescueTeamHasFinishedEvent;
        _listeningEvent = true;
    }

    private void OnDisable()
    {
        if (_listeningEvent)
        {
            WaveManager.RescueTeamHasFinishedEvent -= HandleRescueTeamHasFinishedEvent;
            _listeningEvent = false;
        }
    }

    /// <summary>
    /// Runs when the scene starts to exit, so the handlers are removed before objects are torn
    /// down.
    /// </summary>
    private void OnStartExitScene()
    {
        OnDisable();
        if (_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            _registeredOnExitScene = false;
        }
    }

    protected override void ExtraBuyButtonClick()
    {
        OnTryToBuyRescueTeam();
    }

    /// <summary>
    /// The buy click has bought a rescue team when it could: an owned one is called at once.
    /// </summary>
    private void OnTryToBuyRescueTeam()
    {
        // With none owned this does nothing here.
        if (((ShopItem)Entry).OwnedCount > 0)
        {
            CallRescueTeam();
        }
    }

    private void HandleRescueTeamHasFinishedEvent(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
        InGameScene.Instance.RescueTeamInstance.StopFx();
        // Acts on the first UIButton below this object, the same one CallRescueTeam disabled.
        GetComponentInChildren<UIButton>().isEnabled = true;
    }

    private void CallRescueTeam()
    {
        ShopItem rescueTeam = (ShopItem)Entry;
        // One owned team is spent before the rescue starts.
        rescueTeam.SetOwnedCount(rescueTeam.OwnedCount - 1);
        InGameScene.Instance.RescueTeamInstance.LaunchFx();
        GetComponentInChildren<UIButton>().isEnabled = false;
        WaveManager.Instance.StartRescueTeam();
    }
}
