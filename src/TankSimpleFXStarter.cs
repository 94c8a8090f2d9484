/*
 * Plays the tank's child particle systems while it walks and stops them in any other state,
 * following the Character's state change event.
 */
using UnityEngine;

public class TankSimpleFXStarter : MonoBehaviour
{
    // handle change of tank's dust change

    void Awake()
    {
        // Subscribed in Awake and not removed in this component.
        GetComponent<Character>().CharacterStateChanged += HandleCharacterStateChanged;
    }

    void HandleCharacterStateChanged(GameObject character, Character.ECharacterState eState)
    {
        foreach (ParticleSystem dust in GetComponentsInChildren<ParticleSystem>())
        {
            if (eState == Character.ECharacterState.E_CHARACTER_STATE_WALKING)
            {
                dust.Play();
            }
            else
            {
                dust.Stop();
            }
        }
    }
}
