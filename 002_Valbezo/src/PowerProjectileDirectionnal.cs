using UnityEngine;

public class PowerProjectileDirectionnal : AbstractProjectileFx
{
    [SerializeField]
    private float _speed;
    [SerializeField]
    private float _bulletSize;

    private float _inverseBulletSize;

    private Transform _transformTarget;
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
        // Unregisters only after the exit signal that Awake subscribed to.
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
        // _bulletSize must be non-zero, since 0 makes the inverse Infinity. For example, 0.5 gives
        // 2.
        _inverseBulletSize = 1f / _bulletSize;
        // The uniform scale set here overrides the prefab's own scale.
        transform.localScale = new Vector3(_bulletSize, _bulletSize, _bulletSize);

        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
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
    }

    public void SetTarget(Vector3 target)
    {
    }

    public void SetTarget(Transform target)
    {
    }

    public void SetTarget(Transform target, Vector3 actualTargetPosition)
    {
    }

    public override void StartFx()
    {
    }

    void Update()
    {
    }
}
