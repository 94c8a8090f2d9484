using UnityEngine;

public class CharacterControllerWalkingBetweenTwoPaths : AbstractCharacterController
{
    /// <summary>
    /// Three rotations, from where the character came, through the travel direction, to the facing
    /// at the destination; each coefficient below covers one of the two steps.
    /// </summary>
    Quaternion m_ComingFromRotation;
    Quaternion m_DirectionRotation;
    Quaternion m_DestinationRotation;

    /// <summary>
    /// Lower bound on the turning speed, so the turn never slows below this.
    /// </summary>
    public float minRotationSpeed = 40;

    float m_coeffFromToDirectionRotation;
    float m_coeffDirectionToDestinationRotation;

    public float MappingLength
    {
        set
        {
        }
    }

    public void InitAfterClimbing()
    {
    }

    /// <summary>
    /// Initialize double MoveTowards using position (world coords) and direction (required on ground if you never were on the wall)
    /// </summary>
    public void Init(Vector3 destination, Vector3 directionAtDestination, float mappingLength)
    {
    }

    /// <summary>
    /// The reciprocals are stored beside the lengths; if a length is 0, the float reciprocal is
    /// infinity and no exception is thrown.
    /// </summary>
    private float m_fLength;
    private float m_fInvertLength;
    private float m_fInvertMappingLength;

    private float m_fWalkedDistance;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void PathHasBeenDestroyedCallback(ValbezoPath destroyedNode)
    {
    }

    void Update()
    {
    }

    private void GoOnNextPath()
    {
    }

    private void FinishGoOnNextPath()
    {
    }

    public override void SpecificOnPause()
    {
    }

    public override void SpecificOnResume()
    {
    }
}
