using UnityEngine;

public class TankSimpleFXStarter : MonoBehaviour
{
    // handle change of tank's dust change

    void Awake()
    {
    }

    /// <summary>
    /// Signature matches Character.CharacterStateEventCallback, so it can subscribe to
    /// CharacterStateChanged.
    /// </summary>
    void HandleCharacterStateChanged(GameObject character, Character.ECharacterState eState)
    {
    }
}
