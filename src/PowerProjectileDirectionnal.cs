/*
 * Moves a projectile effect in a straight line from its source to a point, growing while it flies
 * and shrinking away after it arrives. SetSource and SetTarget are called before StartFx. Update
 * then drives the flight, raises the hit event on arrival and the end event once the scale reaches
 * zero, and destroys both itself and its target holder.
 */
using UnityEngine;

public class PowerProjectileDirectionnal : AbstractProjectileFx
{
    [SerializeField]
    private float _speed;
    [SerializeField]
    private float _bulletSize;

    /// <summary>
    /// Cached reciprocal, so Update can turn the current scale back into a 0–1 ratio with a
    /// multiplication.
    /// </summary>
    private float _inverseBulletSize;

    private Transform _transformTarget;
    /// <summary>
    /// Holder placed at the aimed point; the flight heads for this holder, not for the target
    /// transform.
    /// </summary>
    private Transform _fakeTransformTarget;

    private bool _moving = false;
    private bool _scalingDown = false;
    private bool _scalingUp = false;
    private bool _registeredOnExitScene = false;

    public float Speed
    {
        set
        {
            _speed = value;
        }
    }

    /// <summary>
    /// Safe destruction
    /// </summary>
    private void OnDestroy()
    {
        // Leaves the exit signal that Awake subscribed to.
        if(_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            _registeredOnExitScene = false;
        }
    }


    /// <summary>
    /// Setup
    /// </summary>
    void Awake()
    {
        _inverseBulletSize = 1f / _bulletSize;
        transform.localScale = new Vector3(_bulletSize, _bulletSize, _bulletSize);

        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        _registeredOnExitScene = true;
    }


    /// <summary>
    /// Register on end scene
    /// </summary>
    private void OnStartExitScene()
    {
        _registeredOnExitScene = true;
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

    /// <summary>
    /// The projectile flies to a holder at the aimed position; on arrival the holder follows target.
    /// </summary>
    public void SetTarget(Transform target, Vector3 actualTargetPosition)
    {
        _transformTarget = target;
        // Created once and reused by later calls.
        if (_fakeTransformTarget == null)
        {
            _fakeTransformTarget = new GameObject().transform;
        }
        // Shares the projectile's parent, so both shift together if that parent moves.
        _fakeTransformTarget.parent = transform.parent;
        _fakeTransformTarget.position = actualTargetPosition;
    }

    /// <summary>
    /// Grows from nothing to its size while it flies, and shrinks away once it has hit.
    /// </summary>
    public override void StartFx()
    {
        // Starts at zero scale; each frame, Update adds to the ratio until it reaches 1.
        transform.localScale = Vector3.zero;
        _scalingUp = true;
        _scalingDown = false;
        _moving = true;
    }

    void Update()
    {
        // Ratio of current size to full size; for example, scale 0.25 with _bulletSize 0.5 gives
        // 0.5.
        float ratio = transform.localScale.x * _inverseBulletSize;
        if (_scalingUp || _scalingDown)
        {
            // The same _speed sets both growth, in ratio per second, and travel, in units per
            // second: with _speed 2 and a 0.1 s frame, the ratio rises by 0.2 and the projectile
            // moves 0.2 units.
            ratio = Mathf.Clamp01(ratio + (_scalingUp ? 1f : -1f) * _speed * Time.deltaTime);
            transform.localScale = new Vector3(ratio, ratio, ratio) * _bulletSize;
            // Growth stops at full size; shrinking goes on until the branch below sees a ratio of
            // zero.
            _scalingUp = _scalingUp && ratio < 1f;
        }

        if (_moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, _fakeTransformTarget.position, _speed * Time.deltaTime);
            // Exact equality holds because MoveTowards lands on the target once the remaining
            // distance is within one step.
            if (transform.position == _fakeTransformTarget.position)
            {
                if (_transformTarget != null)
                {
                    // Only the holder is reparented; the projectile itself has stopped moving by
                    // now.
                    _fakeTransformTarget.parent = _transformTarget;
                }
                _moving = false;
                _scalingUp = false;
                _scalingDown = true;
                OnHitFxEvent();
            }
        }
        else if (_scalingDown && ratio <= 0f)
        {
            _scalingDown = false;
            OnEndFxEvent();
            // The holder is destroyed separately because it lives outside this object's hierarchy.
            Destroy(_fakeTransformTarget.gameObject);
            Destroy(gameObject);
        }
    }
}
