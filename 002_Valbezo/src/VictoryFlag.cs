using UnityEngine;

public class VictoryFlag : MonoBehaviour
{
    /// <summary>
    /// Two flag objects; the mission-finished handler chooses between them.
    /// </summary>
    [SerializeField]
    private GameObject _russianFlag;

    [SerializeField]
    private GameObject _normalFlag;
    private bool _registeredOnExitScene = false;

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Awake()
    {
    }

    private void OnStartExitScene()
    {
    }

    /// <summary>
    /// Receives both outcomes, so bVictory decides what is shown.
    /// </summary>
    private void MissionHasFinishedEvent(bool bVictory, WaveManager.MissionDescription missionDescription)
    {
    }

}
