using UnityEngine;
using System;

[System.Serializable]
public class GameplayLoopTimer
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
