/*
 * Shows one of two flags when the mission ends: _normalFlag on victory, _russianFlag otherwise. It
 * subscribes in Awake and unsubscribes once, on scene exit or on destruction, whichever comes
 * first.
 */
using UnityEngine;

public class VictoryFlag : MonoBehaviour
{
    [SerializeField]
    private GameObject _russianFlag;

    [SerializeField]
    private GameObject _normalFlag;
    private bool _registeredOnExitScene = false;

    void OnDestroy()
    {
        OnStartExitScene();
    }

    // Use this for initialization
    void Awake()
    {
        WaveManager.MissionHasFinishedEvent += MissionHasFinished;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }

    private void OnStartExitScene()
    {
        if (_registeredOnExitScene)
        {
            WaveManager.MissionHasFinishedEvent -= MissionHasFinished;
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            _registeredOnExitScene = false;
        }
    }

    private void MissionHasFinished(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
        // bVictory is the player's result.
        _normalFlag.SetActive(bVictory);
        _russianFlag.SetActive(!bVictory);
    }

}
