/*
 * Marks a rectangular area where air support may drop crates or bombs. On Start the zone registers
 * itself with the scene's air support manager. In the editor, gizmo drawing compares the zone's
 * surface with the largest one seen so far, stores that ratio in calculatedWeightedSurface and
 * uses it to set the gizmo's opacity.
 */
using UnityEngine;

public class AirSupportDropZone : MonoBehaviour
{

    [HideInInspector]
    public float calculatedWeightedSurface;

    public enum EDropZoneType
    {
        E_DROP_ZONE_TYPE_CRATES = 0,
        E_DROP_ZONE_TYPE_BOMBS = 1
    }

    public EDropZoneType dropZoneType = EDropZoneType.E_DROP_ZONE_TYPE_CRATES;

    private void Awake()
    {
    }

    private void Init()
    {
        InGameScene.Instance.AirSupportManagerInstance.RegisterDropZone(this);
    }

    // The manager has woken by now.
    void Start()
    {
        Init();
    }

    #region editor tools
    /// <summary>
    /// Starts very negative so the first zone drawn sets the maximum; it is shared by all zones and
    /// only ever raised.
    /// </summary>
    private static float _maxDropZoneSize = -10000.0f;

    // The zone is a unit square scaled by its transform; its weight is its surface against the
    // largest zone's.
    private void OnDrawGizmos()
    {
        float surface = transform.lossyScale.x * transform.lossyScale.z;
        _maxDropZoneSize = Mathf.Max(_maxDropZoneSize, surface);
        // Example: zones of 4 and 2 square units get ratios of 1 and 0.5 once both have been
        // drawn.
        calculatedWeightedSurface = surface / _maxDropZoneSize;
        Color color = dropZoneType == EDropZoneType.E_DROP_ZONE_TYPE_CRATES ? Color.green : Color.red;
        // Opacity runs from 0.2 for a vanishing zone up to 0.8 for the largest one.
        color.a = 0.2f + 0.6f * calculatedWeightedSurface;
        Gizmos.color = color;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawCube(Vector3.zero, new Vector3(1f, 0.01f, 1f));
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(1f, 0.01f, 1f));
    }
    #endregion
}
