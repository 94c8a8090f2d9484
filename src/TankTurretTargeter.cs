/*
 * Each frame turns the turret toward the bunker on the horizontal plane, ignoring any difference
 * in height.
 */
using UnityEngine;

public class TankTurretTargeter : MonoBehaviour
{
    [SerializeField]
    private GameObject _turret;
    private void LateUpdate()
    {
        Vector3 toBunker = InGameScene.Instance.BunkerInstance.transform.position - _turret.transform.position;
        toBunker.y = 0f;
        _turret.transform.rotation = Quaternion.LookRotation(toBunker);
    }
}
