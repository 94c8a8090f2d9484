/*
 * Projectile that flies toward a target point in the X/Y plane, then reports the hit and the end
 * once and destroys itself. SetTarget places a marker object at the aimed position, under the
 * projectile's parent. On arrival the marker is moved under the real target, if there is one. An
 * optional extra effect plays during the flight, and the projectile is destroyed once that effect
 * has stopped.
 */
using UnityEngine;

public class SimpleProjectile : AbstractProjectileFx
{
    [SerializeField]
    private float _speed;

    [SerializeField]
    private SimpleFx _additionalFx;

    [SerializeField]
    private float _bulletSize;
    private float _inverseBulletSize;

    private Transform _transformTarget;

    private Transform _fakeTransformTarget; // a target who is not produced by a character, mandatory for extern objectives

    private bool _moving = false;

    /// <summary>
    /// From StartFx until the hit is reported.
    /// </summary>
    private bool _launched = false;

    private bool _registeredOnExitScene;

    /// <summary>
    /// _inverseBulletSize is the bullet size over the absolute speed: speed 4 and size 2 give 0.5.
    /// </summary>
    public float Speed { set { _speed = value; _inverseBulletSize = 1.0f / (Mathf.Max(Mathf.Abs( _speed )))* _bulletSize; } }

    void OnDestroy()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;

        // The marker belongs to the projectile and is destroyed with it.
        if (_fakeTransformTarget != null)
        {
            Destroy(_fakeTransformTarget.gameObject);
        }
    }
    
	void Awake () 
    {
        // Replaces the serialized speed with 1 until Speed is set again.
        Speed = 1f;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }

    void OnStartExitScene()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _registeredOnExitScene = false;
    }

    public void SetSource(Vector3 source)
    {
        transform.position = source;
    }

    public void SetTarget(Vector3 target)
    {
        SetTarget(null, target);
    }

    public void SetTarget(Transform target)
    {
        SetTarget(target, target.position);
    }

    public void SetTarget(Transform target, Vector3 actualTargetPosition)
    {
        _transformTarget = target;

        // A new marker at actualTargetPosition; with a null target it only marks a point.
        _fakeTransformTarget = new GameObject().transform;
        _fakeTransformTarget.parent = transform.parent;
        _fakeTransformTarget.position = actualTargetPosition;
    }

    public override void StartFx()
    {
        if (_additionalFx != null)
        {
            // The handler destroys the extra effect's object when that effect's end is raised.
            _additionalFx.StartFx(fx => { Destroy(fx, 0.0f); });
        }

        _moving = true;
        _launched = true;
    }

    void Update()
    {
        if (!_registeredOnExitScene)
        {
            return;
        }
        else if (_moving)
        {
            var toTarget = _fakeTransformTarget.position - transform.position;
            // Depth is ignored, so the flight stays in the X/Y plane.
            toTarget.z = 0.0f;

            const float numberOfUnitsAtTheEnd = 4.0f;
            // Arrival radius is speed / (BulletSpeed / timeScale × 4): speed 8, BulletSpeed 2,
            // time scale 1 gives 1 unit.
            if (toTarget.sqrMagnitude <= Mathf.Pow(_speed / ( GameDataManager.Instance.BulletSpeed / TimeManager.Instance.GameTimeScale * numberOfUnitsAtTheEnd ), 2.0f))
            {
                if (_transformTarget != null)
                    _fakeTransformTarget.parent = _transformTarget;
                // The move below still runs this frame; the hit is reported on the next one.
                _moving = false;
            }
            transform.position += toTarget.normalized * _speed * Time.deltaTime;
            // A game sped up past the normal time scale adds its share of the move.
            float scaleMultiplier =
                MonoBehaviourHelper.Remap(TimeManager.Instance.GameTimeScale, GameParams.TimeScaleMin, GameParams.TimeScaleMax);
            transform.position += toTarget.normalized * _speed * Time.deltaTime * scaleMultiplier;
        }
        else if (_launched)
        {
            // Arrived: report the hit once, then destroy once the extra effect has stopped.
            _launched = false;
            OnHitFxEvent();
            OnEndFxEvent();

            if (_additionalFx != null)
            {
                // The stop handler, called when the extra effect's end is raised, destroys the
                // projectile; the start handler destroys the effect's own object at the same time.
                _additionalFx.StopFx(fx => { Destroy(gameObject); });
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
   
}
