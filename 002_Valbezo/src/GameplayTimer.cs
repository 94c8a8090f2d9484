using UnityEngine;
using System;

[System.Serializable]
public class GameplayTimer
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
