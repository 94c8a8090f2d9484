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

    /// <summary>
    /// The projectile lives in the space of the eye image (the ground it is seen over).
    /// </summary>
    public void InitRelativeToEyeIMG()
    {
        transform.parent = Eye.instance.transform;
    }

    /// <summary>
    /// Starts a flight from start to target over the given map, at circularPropulsionData.speed;
    /// the hit and the end are raised on arrival.
    /// </summary>
    public void InitAltCombinated(Vector3 start, Vector3 target, MapContainerIdsEnum mapId)
    {
        transform.position = start;
        StartCoroutine(FlyTo(target));
    }

    private System.Collections.IEnumerator FlyTo(Vector3 target)
    {
        while (transform.position != target)
        {
            yield return null;
            transform.position = Vector3.MoveTowards(transform.position, target, circularPropulsionData.speed * Time.deltaTime);
        }
        OnHitFxEvent();
        OnEndFxEvent();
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
        RaiseHitFxEvent();
        RaiseConvenienceAtStartDelegate();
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
