using System;
using UnityEngine;

public abstract class AbstractFx : MonoBehaviour
{
    private Action<GameObject> _endFxConvenienceAtStartDelegate = null;
    public event Action<GameObject> fXEndEvent = null;

    /// <summary>
    /// Seconds the effect waits before it plays.
    /// </summary>
    public float startingDelay;

    /// <summary>
    /// Places the effect again relative to its new parent.
    /// </summary>
    public void Relocate()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Starts the effect once its starting delay has passed.
    /// </summary>
    public void InitFx()
    {
        Invoke("StartFx", startingDelay);
    }

    public abstract void StartFx();
    /// <summary>
    /// Stores handler as the single end callback, replacing any earlier one, then starts the
    /// effect.
    /// </summary>
    public void StartFx(Action<GameObject> handler)
    {
        _endFxConvenienceAtStartDelegate = handler;
        StartFx();
    }

    /// <summary>
    /// Drops every end listener, including the start-time handler, when the scene is left.
    /// </summary>
    protected virtual void OnSceneWillExit()
    {
        _endFxConvenienceAtStartDelegate = null;
        fXEndEvent = null;
    }

    protected virtual void OnEndFxEvent()
    {
        RaiseConvenienceAtStartDelegate();
        RaiseEndFxEvent();
    }

    private void RaiseConvenienceAtStartDelegate()
    {
        if (_endFxConvenienceAtStartDelegate != null)
        {
            _endFxConvenienceAtStartDelegate(gameObject);
        }
    }

    private void RaiseEndFxEvent()
    {
        if (fXEndEvent != null)
        {
            fXEndEvent(gameObject);
        }
    }
}
