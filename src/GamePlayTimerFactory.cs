using UnityEngine;

/// <summary>
/// Holds the timer prefabs; timers made from them are parented under this object.
/// </summary>
public class GamePlayTimerFactory : MonoBehaviour
{
    public Transform gameplayTimerPrefab;
    public Transform gameplayLoopTimerPrefab;

    private static GamePlayTimerFactory _instance = null;

    public static GamePlayTimerFactory getInstance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
}
