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
    protected bool _loop;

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
        return go.AddComponent<GameplayLoopTimer>();
    }

    /// <summary>
    /// Starts from zero with the current length.
    /// </summary>
    public void Start()
    {
        ResetTimer();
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
        throw new NotImplementedException();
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
    /// raises the end event, then turns off.
    /// </summary>
    public void Update()
    {
        if (_timerOn)
        {
            if (_timerTime < _timerDuration)
            {
                _timerTime += MonoBehaviourHelper.SharedInstance.DeltaTime();

                if (_timerTime >= _timerDuration)
                {
                    _timerTime = _timerDuration;
                    // The event fires before _timerOn is cleared, so handlers still see inTimer as
                    // true.
                    TimerEndedEvent();
                    _timerOn = false;
                }
            }
        }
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
