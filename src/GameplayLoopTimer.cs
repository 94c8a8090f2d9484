using UnityEngine;
using System;

[System.Serializable]
public class GameplayLoopTimer : MonoBehaviour
{
    public delegate void TimerEndedHandler();
    public event TimerEndedHandler timerEndedEvent = null;

    protected bool _timerOn;
    [SerializeField]
    protected float _timerDuration;
    protected float _timerTime = 0;

    public float TimerDuration { set { _timerDuration = value; } }

    public float timerTime { set { _timerTime = value; } }

    /// <summary>
    /// Takes a fraction of the duration: 0.5 with a duration of 10 sets the time to 5.
    /// </summary>
    public float timerRatio {set{_timerTime = value * _timerDuration;}}

    public bool inTimer { get { return _timerOn; } private set { _timerOn = value; } }

    #region Component API
    protected bool _loop = true;

    public event TimerEndedHandler loopHandler
    {
        add { timerEndedEvent += value; }
        remove { timerEndedEvent -= value; }
    }

    public float loopLength { set { _timerDuration = value; } }

    public float endLoopThreshold { get { return _timerDuration; } }

    public GameplayLoopTimer()
    {
    }

    public GameplayLoopTimer(float interval, Action onLoop)
    {
        _timerDuration = interval;
        timerEndedEvent += new TimerEndedHandler(onLoop);
    }

    /// <summary>
    /// Adds a timer to the object; the engine updates it each frame.
    /// </summary>
    public static GameplayLoopTimer CreateComponentInGameObject(GameObject go)
    {
        GameplayLoopTimer timer = go.AddComponent<GameplayLoopTimer>();
        timer.enabled = true;
        return timer;
    }

    /// <summary>
    /// Any other timer (a scene object, a prefab instance) is stepped by its owner (Update, Tick,
    /// UpdateStep), not by the engine.
    /// </summary>
    private void Awake()
    {
        enabled = false;
    }

    public void Start(float interval, bool loop)
    {
        _timerDuration = interval;
        _loop = loop;
        ResetTimer();
    }

    public void Restart()
    {
        ResetTimer();
    }

    public void Cancel()
    {
        Init();
    }

    /// <summary>
    /// One step of the timer, for owners that update it themselves.
    /// </summary>
    public void Tick()
    {
        Update();
    }

    /// <summary>
    /// One step of the given length.
    /// </summary>
    public void UpdateStep(float deltaTime)
    {
        if (_timerOn)
        {
            if (_timerTime < _timerDuration)
            {
                _timerTime += deltaTime;

                if (_timerTime >= _timerDuration)
                {
                    _timerTime = _timerDuration;
                    // The event fires before _timerOn is cleared, so handlers still see inTimer as
                    // true.
                    TimerEndedEvent();
                    if (_loop)
                    {
                        _timerTime = 0;
                    }
                    else
                    {
                        _timerOn = false;
                    }
                }
            }
        }
    }
    #endregion

    void TimerEndedEvent()
    {
        if (timerEndedEvent != null)
        {
            timerEndedEvent();
        }
    }

    public void Init()
    {
        _timerOn = false;
        _timerTime = 0;
    }

    public void StartTimer()
    {
        _timerOn = true;
    }

    /// <summary>
    /// Counts up by the shared delta time only while on; on reaching the duration it clamps to it,
    /// raises the end event, then starts the next period (or turns off when not looping).
    /// </summary>
    public void Update()
    {
        UpdateStep(MonoBehaviourHelper.SharedInstance.DeltaTime());
    }

    /// <summary>
    /// Restarts from zero and turns the timer on.
    /// </summary>
    public void ResetTimer()
    {
        Init();
        _timerOn = true;
    }

    public void Stop()
    {
        _timerOn = false;
    }
}
