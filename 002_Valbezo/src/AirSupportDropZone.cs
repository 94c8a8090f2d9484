using UnityEngine;

public class AirSupportDropZone : MonoBehaviour
{

    /// <summary>
    /// Public, so it is saved even though it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public float calculatedWeightedSurface;

    public enum EDropZoneType
    {
        /// <summary>
        /// Explicit values keep saved zones stable if entries are reordered.
        /// </summary>
        E_DROP_ZONE_TYPE_CRATES = 0,
        E_DROP_ZONE_TYPE_BOMBS = 1
    }

    public EDropZoneType dropZoneType = EDropZoneType.E_DROP_ZONE_TYPE_CRATES;

    private void Awake()
    {
    }

    private void Init()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    #region editor tools
    /// <summary>
    /// Static and shared by all drop zones; starts at -10000, so any real size compares larger.
    /// </summary>
    private static float _maxDropZoneSize = -10000.0f;

    private void OnDrawGizmos()
    {
    }

    private void OnDrawGizmosSelected()
    {
    }
    #endregion
}
