using System;
using UnityEngine;

public abstract class AbstractProjectileFx : AbstractFx
{
    private Action<GameObject> _hitFxConvenienceAtStartDelegate = null;
    public event Action<GameObject> fXHitEvent = null;

    /// <summary>
    /// Which map of the eye image the projectile flies over.
    /// </summary>
    public enum MapContainerIdsEnum
    {
        DEFAULT,
        LARGE_STANDARD
    }

    public class CircularPropulsionData
    {
        public float speed;
    }

    public CircularPropulsionData circularPropulsionData = new CircularPropulsionData();

    public void InitRelativeToEyeIMG()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Starts a flight from start to target over the given map.
    /// </summary>
    public void InitAltCombinated(Vector3 start, Vector3 target, MapContainerIdsEnum mapId)
    {
        throw new NotImplementedException();
    }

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
