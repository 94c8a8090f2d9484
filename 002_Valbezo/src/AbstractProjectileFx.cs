using System;
using UnityEngine;

public abstract class AbstractProjectileFx : AbstractFx
{
    private Action<GameObject> _hitFxConvenienceAtStartDelegate = null;
    public event Action<GameObject> fXHitEvent = null;

    /// <summary>
    /// The hit handler is stored before the end-handler overload runs, so both are in place when
    /// StartFx starts the effect.
    /// </summary>
    public void StartFx(Action<GameObject> handlerAtEnd, Action<GameObject> handlerAtHit)
    {
        _hitFxConvenienceAtStartDelegate = handlerAtHit;
        StartFx(handlerAtEnd);
    }

    /// <summary>
    /// Clears the hit listeners first, then lets the base clear the end listeners.
    /// </summary>
    protected override void OnSceneWillExit()
    {
        _hitFxConvenienceAtStartDelegate = null;
        fXHitEvent = null;

        base.OnSceneWillExit();
    }

    protected void OnHitFxEvent()
    {
        if (fXHitEvent != null)
        {
            fXHitEvent(gameObject);
        }
    }

    private void RaiseConvenienceAtStartDelegate()
    {
        if (_hitFxConvenienceAtStartDelegate != null)
        {
            _hitFxConvenienceAtStartDelegate(gameObject);
        }
    }

    private void RaiseHitFxEvent()
    {
        if (fXHitEvent != null)
        {
            fXHitEvent(gameObject);
        }
    }
}
