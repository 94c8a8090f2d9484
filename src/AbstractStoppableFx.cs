/*
 * Adds a stop entry point to effects: the handler given to StopFx is kept and called with the
 * effect's object when the end is raised, before the base start handler and end event; leaving the
 * scene clears it.
 */
using System;
using UnityEngine;

public abstract class AbstractStoppableFx : AbstractFx
{
    private Action<GameObject> _endFxConvenienceAtStopDelegate;

    public abstract void StopFx();
    public void StopFx(Action<GameObject> handler)
    {
        _endFxConvenienceAtStopDelegate = handler;
        StopFx();
    }

    protected override void OnSceneWillExit()
    {
        _endFxConvenienceAtStopDelegate = null;

        base.OnSceneWillExit();
    }

    protected override void OnEndFxEvent()
    {
        if (_endFxConvenienceAtStopDelegate != null)
        {
            _endFxConvenienceAtStopDelegate(gameObject);
        }

        base.OnEndFxEvent();
    }

    private void RaiseConvenienceAtStopDelegate()
    {
        if (_endFxConvenienceAtStopDelegate != null)
        {
            _endFxConvenienceAtStopDelegate(gameObject);
        }
    }
}
