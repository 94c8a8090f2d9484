using UnityEngine;

/// <summary>
/// Manager handling feedback when we cannot fire
/// </summary>
public class NoShootFeedback : MonoBehaviour
{
    /// <summary>
    /// Handling the pool of effect
    /// </summary>
    [SerializeField]
    private Pool _noVisibilityProjector;

    /// <summary>
    /// Handling the pool of effect
    /// </summary>
    [SerializeField]
    private Pool _noAmmoProjector;

    /// <summary>
    /// Accessor to get root of scene
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor = null;

    /// <summary>
    /// How long a projector stays at the aim point before it goes back to its pool.
    /// </summary>
    [SerializeField]
    private float _displayDuration = 1f;

    /// <summary>
    /// The two projector pools are only set in the Inspector.
    /// </summary>
    private void OnDestroy()
    {
        if (InGameScene.Instance.NoShootFeedbackInstance == this)
        {
            InGameScene.Instance.NoShootFeedbackInstance = null;
        }
        _accessor.DismissAccessor();
        _accessor = null;
    }

    private void Awake()
    {
        _accessor = InGameScene.Instance.accessor;
        InGameScene.Instance.NoShootFeedbackInstance = this;
    }

    private void Start()
    {
    }

    /// <summary>
    /// The target cannot be seen from where the shot would leave.
    /// </summary>
    public void ShowNoVisibility(Vector3 aimPoint)
    {
        Show(_noVisibilityProjector, aimPoint);
    }

    /// <summary>
    /// The weapon has nothing left to fire.
    /// </summary>
    public void ShowNoAmmo(Vector3 aimPoint)
    {
        Show(_noAmmoProjector, aimPoint);
    }

    private void Show(Pool pool, Vector3 aimPoint)
    {
        GameObject projector = pool.ObjectFromPool();
        projector.transform.position = aimPoint;
        projector.SetActive(true);
        StartCoroutine(BackToPool(pool, projector));
    }

    private System.Collections.IEnumerator BackToPool(Pool pool, GameObject projector)
    {
        yield return new WaitForSeconds(_displayDuration);
        pool.ObjectBackToPool(projector);
    }
}
