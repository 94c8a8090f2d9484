using UnityEngine;
using System;

/// <summary>
/// This singleton is a tool that provides all intel around what the player is targetting in the world while he has his finger on the screen
/// </summary>
public partial class InGameCursor
{
    /// <summary>
    /// These statics are for optim reasons (layers are better cached)
    /// </summary>
    private static int _hittableLayer = 0;
    private static int _contextualPowerLayer = 0;
    private static int _staticGameplayObjectLayer = 0;
    private static int _terrainLayer = 0;
    private static int _hittableMask = 0;
    private static int _contextualPowerMask = 0;
    private static int _staticGameplayObjectMask = 0;
    private static int _terrainMask = 0;
    private static int _groundMask = 0;
    private static int _allMask = 0;

    private static InGameCursor _instance = null;

    /// <summary>
    /// On the current frame
    /// </summary>
    private Hittable _raycastedHittable = null;
    private float _raycastedHittableDistance = 0f;
    private bool _hittableTerrain = false;

    private bool _hasHitGround = false;
    private float _raycastedGroundDistance = 0f;
    private Vector3 _groundPosition;

    private bool _hasHitContextual = false;

    /// <summary>
    /// On the frame the player has began his gesture
    /// </summary>
    private Hittable _raycastedHittableOnBeganGesture = null;
    private float _raycastedHittableDistanceOnBeganGesture = 0f;
    private bool _hasHitGroundOnBeganGesture = false;
    private float _raycastedGroundDistanceOnBeganGesture = 0f;

    private bool _hasHitContextualOnBeganGesture = false;

    /// <summary>
    /// The camera used to raycast
    /// </summary>
    private UnityEngine.Camera _camera = null;

    private bool _init = false;

    public static InGameCursor Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new InGameCursor();
            }
            return _instance;
        }
    }

    public Hittable RaycastedHittable { get { return _raycastedHittable; } }
    public float RaycastedHittableDistance { get { return _raycastedHittableDistance; } }
    public bool HittableTerrain { get { return _hittableTerrain; } }
    public bool HasHitGround { get { return _hasHitGround; } }
    public float RaycastedGroundDistance { get { return _raycastedGroundDistance; } }
    public Vector3 GroundPosition { get { return _groundPosition; } }
    public bool HasHitContextual { get { return _hasHitContextual; } }
    public Hittable RaycastedHittableOnBeganGesture { get { return _raycastedHittableOnBeganGesture; } }
    public bool HasHitGroundOnBeganGesture { get { return _hasHitGroundOnBeganGesture; } }

    /// <summary>
    /// Private constructor for the singleton
    /// </summary>
    private InGameCursor()
    {
    }

    /// <summary>
    /// Reset inner raycast results
    /// </summary>
    /// <param name="screenPosition"></param>
    private void ResetRaycastResults(Vector2 screenPosition)
    {
        // Default results
        _raycastedHittable = null;
        // Infinity is the "no hit" distance, so any real hit compares as closer.
        _raycastedHittableDistance = Mathf.Infinity;
        _hittableTerrain = false;

        _hasHitGround = false;
        _raycastedGroundDistance = Mathf.Infinity;

        _hasHitContextual = false;
    }

    /// <summary>
    /// Copy current raycast results to the state of raycast results at the moment the player began a tap gesture
    /// </summary>
    private void CopyCurrentRaycastResultsToBeganGestureResults()
    {
        _raycastedHittableOnBeganGesture = _raycastedHittable;
        _raycastedHittableDistanceOnBeganGesture = _raycastedHittableDistance;

        _hasHitGroundOnBeganGesture = _hasHitGround;
        _raycastedGroundDistanceOnBeganGesture = _raycastedGroundDistance;

        _hasHitContextualOnBeganGesture = _hasHitContextual;
    }

    /// <summary>
    /// Executed just before using the singleton.
    /// </summary>
    /// <param name="camera">The camera used to raycast</param>
    public void Init(UnityEngine.Camera camera)
    {
        // Must run before ComputeInGameTarget, because every raycast there uses this camera.
        _camera = camera;
        if (!_init)
        {
            _hittableLayer = LayerMask.NameToLayer("Hittable");
            _contextualPowerLayer = LayerMask.NameToLayer("ContextualPower");
            _staticGameplayObjectLayer = LayerMask.NameToLayer("StaticGameplayObject");
            _terrainLayer = LayerMask.NameToLayer("Terrain");
            _hittableMask = 1 << _hittableLayer;
            _contextualPowerMask = 1 << _contextualPowerLayer;
            _staticGameplayObjectMask = 1 << _staticGameplayObjectLayer;
            _terrainMask = 1 << _terrainLayer;
            _groundMask = _terrainMask | _staticGameplayObjectMask;
            _allMask = _hittableMask | _groundMask;
            _init = true;
        }
    }

    /// <summary>
    /// Run some raycasts to gather in-game intel at cursor position
    /// </summary>
    /// <param name="cursor2d"></param>
    public void ComputeInGameTarget(Vector2 cursor2d)
    {
        // Results are cleared on every call, so a frame that skips the raycasts below reports
        // "nothing hit" rather than last frame's results.
        ResetRaycastResults(cursor2d);

        // Raycasts run only while the input manager reports a reset position. Otherwise the
        // cleared defaults above stand for this frame.
        if(InputManager.Instance.IsPositionReseted)
        {
            LookForHittableObject(_camera, cursor2d, out _raycastedHittable, out _raycastedHittableDistance, out _hittableTerrain, _allMask);

            // The contextual wall ray is cast only when no hittable was found or the hit was
            // terrain. A real hittable takes priority and leaves _hasHitContextual false.
            if(null == _raycastedHittable || _hittableTerrain)
            {
                bool bHitWall = false;

                //Look for jump targetable contextual position
                RaycastHit wallhit = new RaycastHit();

                Ray wallray = GameHelper.GetThrowWallRay(cursor2d);

                if(Physics.Raycast(wallray, out wallhit, Mathf.Infinity, _contextualPowerMask))
                {
                    _hasHitContextual = true;

                    bHitWall = true;
                }
                
                if (false == bHitWall)
                {
                    _hasHitContextual = false;
                }
            }

            LookForGround(_camera, cursor2d, out _hasHitGround, out _raycastedGroundDistance);
        }

        // Cursor has began to interact with screen
        if (InputManager.Instance.HasGestureJustBegan())
        {
            // The snapshot is taken after this frame's raycasts, so the began-gesture values
            // describe the frame the finger went down.
            CopyCurrentRaycastResultsToBeganGestureResults();
        }
    }

    /// <summary>
    /// Raycasts from the camera through the screen point against mask for a hittable.
    /// </summary>
    private void LookForHittableObject(UnityEngine.Camera camera, Vector2 screenPosition, out Hittable hittable, out float distance, out bool isTerrain, int mask)
    {
        RaycastHit hit;
        hittable = null;
        distance = Mathf.Infinity;
        isTerrain = false;
        if (Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, mask))
        {
            hittable = DamageableExposer.Instance.GetHittableFromCollider(hit.collider);
            distance = hit.distance;
            isTerrain = hit.collider.gameObject.layer == _terrainLayer;
        }
    }

    /// <summary>
    /// Raycasts from the camera through the screen point against the ground.
    /// </summary>
    private void LookForGround(UnityEngine.Camera camera, Vector2 screenPosition, out bool hasHit, out float distance)
    {
        RaycastHit hit;
        hasHit = Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, _groundMask);
        distance = hasHit ? hit.distance : Mathf.Infinity;
        _groundPosition = hit.point;
    }

    /// <summary>
    /// Reset position when the finger comes off screen
    /// </summary>
    public void ResetBeganPosition()
    {
        // Distances go back to the same Infinity value that ResetRaycastResults uses for "no hit".
        _raycastedHittableOnBeganGesture = null;
        _raycastedHittableDistanceOnBeganGesture = Mathf.Infinity;
        _hasHitGroundOnBeganGesture = false;
        _raycastedGroundDistanceOnBeganGesture = Mathf.Infinity;
        _hasHitContextualOnBeganGesture = false;
    }
}
