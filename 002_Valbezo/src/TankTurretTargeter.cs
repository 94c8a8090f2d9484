using UnityEngine;

public class TankTurretTargeter : MonoBehaviour
{
    [SerializeField]
    private GameObject _turret;
    /// <summary>
    /// LateUpdate runs after animation, so the turret rotation set here is not overwritten by the
    /// animated pose.
    /// </summary>
    private void LateUpdate()
    {
    }
}
