using UnityEngine;
using System;

[System.Serializable]
public class GameplayTimer : MonoBehaviour
{
    public delegate void TimerEndedHandler();
    public event TimerEndedHandler timerEndedEvent = null;

    [SerializeField]
    private float _timerDuration = 0;
    private float _timerTime = 0;

    public float TimerDuration { set { _timerDuration = value; } }

    public float timerTime { set { _timerTime = value; } }

    public float timerRatio {set{_timerTime = value * _timerDuration;}}

    public bool inTimer { get; private set; }

    #region Component API
    /// <summary>
    /// Called once, when the timer ends; assigning replaces the previous handler.
    /// </summary>
    public Action onTimerEnd;

    /// <summary>
    /// Called on each step with the elapsed fraction of the duration.
    /// </summary>
    public Action<float> onTick;

    public event TimerEndedHandler endLoopHandler
    {
        add { timerEndedEvent += value; }
        remove { timerEndedEvent -= value; }
    }

    public float length { set { _timerDuration = value; } }

    public float endThreshold { get { return _timerDuration; } }

    /// <summary>
    /// True while the timer runs toward an end that refills.
    /// </summary>
    public bool IsRefillNeeded { get { return inTimer; } }

    public GameplayTimer()
    {
    }

    public GameplayTimer(float length, Action onTimerEnd)
    {
        _timerDuration = length;
        this.onTimerEnd = onTimerEnd;
    }

    /// <summary>
    /// Adds a timer to the object; the engine updates it each frame.
    /// </summary>
    public static GameplayTimer CreateComponentInGameObject(GameObject go)
    {
        GameplayTimer timer = go.AddComponent<GameplayTimer>();
        timer.enabled = true;
        return timer;
    }

    /// <summary>
    /// Any other timer (a scene object, a prefab instance) is stepped by its owner (Update, Tick),
    /// not by the engine.
    /// </summary>
    private void Awake()
    {
        enabled = false;
    }

    public void Start(float duration)
    {
        _timerDuration = duration;
        ResetTimer();
    }

    public void Cancel()
    {
        Stop();
    }

    /// <summary>
    /// One step of the timer, for owners that update it themselves.
    /// </summary>
    public void Tick()
    {
        Update();
    }
    #endregion

    /// <summary>
    /// Resumes from the current time; ResetTimer restarts from zero.
    /// </summary>
    public void StartTimer()
    {
        inTimer = true;
    }

    public void ResetTimer()
    {
        _timerTime = 0;
        inTimer = true;
    }

    public void Update()
    {
        if (inTimer)
        {
            // After an end the time already equals the duration, so StartTimer alone leaves the
            // timer on but idle; use ResetTimer.
            if (_timerTime < _timerDuration)
            {
                _timerTime += MonoBehaviourHelper.SharedInstance.DeltaTime();

                if (onTick != null)
                {
                    onTick(Mathf.Min(_timerTime / _timerDuration, 1f));
                }

                if (_timerTime >= _timerDuration)
                {
                    _timerTime = _timerDuration;
                    // inTimer is cleared before handlers run, so a handler that restarts the timer
                    // keeps it running.
                    TimerEndedEvent();
                }
            }
        }
    }

    void TimerEndedEvent()
    {
        inTimer = false;

        if (timerEndedEvent != null)
        {
            timerEndedEvent();
        }

        if (onTimerEnd != null)
        {
            onTimerEnd();
        }
    }

    /// <summary>
    /// Only turns the timer off; the elapsed time is kept, unlike GameplayLoopTimer.Init.
    /// </summary>
    public void Init()
    {
        inTimer = false;
    }

    public void Stop()
    {
        inTimer = false;
    }
}
