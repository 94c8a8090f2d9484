using UnityEngine;

/// <summary>
/// Price entry that adds behaviour through the ExtraBuyButtonClick override of
/// SerializedPriceEntry.
/// </summary>
public class RescueTeamSerializedPriceItemBFF : SerializedPriceEntry
{
    /// <summary>
    /// Not serialized, so both flags start false for every new instance.
    /// </summary>
    private bool _listeningEvent;
    private bool _registeredOnExitScene;

    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnStartExitScene()
    {
    }

    protected override void ExtraBuyButtonClick()
    {
    }

    private void OnTryToBuyRescueTeam()
    {
    }

    private void HandleRescueTeamHasFinishedEvent(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
    }

    private void CallRescueTeam()
    {
    }
}
