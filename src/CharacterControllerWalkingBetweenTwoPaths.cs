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

    private Vector3 m_Start;
    private Vector3 m_Destination;

    public float MappingLength
    {
        set
        {
            m_fInvertMappingLength = 1.0f / value;
        }
    }

    /// <summary>
    /// After a climb the walk to the same spot starts again from where the climb left the character.
    /// </summary>
    public void InitAfterClimbing()
    {
        if (_climbing)
        {
            _character.walkProperties.CurrentAnimationName = _character.walkProperties.CurrentAnimationName;
        }
        Init(m_Destination, m_DestinationRotation * Vector3.forward, 1.0f / m_fInvertMappingLength);
    }

    /// <summary>
    /// The character climbs first (ClimbAnimationObserver carries it) and walks on once the climb is over.
    /// </summary>
    public void StartClimbing()
    {
        _climbing = true;
        _character.PlayAnimation(ClimbAnimationObserver.kClimbAnimationName);
    }

    /// <summary>
    /// Initialize double MoveTowards using position (world coords) and direction (required on ground if you never were on the wall)
    /// </summary>
    public void Init(Vector3 destination, Vector3 directionAtDestination, float mappingLength)
    {
        m_Start = transform.position;
        m_Destination = destination;
        m_fLength = Vector3.Distance(m_Start, destination);
        m_fInvertLength = 1.0f / m_fLength;
        MappingLength = mappingLength;
        m_ComingFromRotation = transform.rotation;
        m_DirectionRotation = m_fLength > 0.0f ? Quaternion.LookRotation(destination - m_Start) : transform.rotation;
        m_DestinationRotation = Quaternion.LookRotation(directionAtDestination);
        m_coeffFromToDirectionRotation = 0.0f;
        m_coeffDirectionToDestinationRotation = 0.0f;
        m_fWalkedDistance = 0.0f;
        _climbing = false;
    }

    /// <summary>
    /// The reciprocals are stored beside the lengths; if a length is 0, the float reciprocal is
    /// infinity and no exception is thrown.
    /// </summary>
    private float m_fLength;
    private float m_fInvertLength;
    private float m_fInvertMappingLength;

    private float m_fWalkedDistance;
    private bool _climbing;

    private void OnEnable()
    {
        _character.CharacterState = Character.ECharacterState.E_CHARACTER_STATE_WALKING;
    }

    /// <summary>
    /// A climb cut short (death, end of the mission) is over.
    /// </summary>
    private void OnDisable()
    {
        _climbing = false;
    }

    private void PathHasBeenDestroyedCallback(ValbezoPath destroyedNode)
    {
    }

    void Update()
    {
        if (InGameScene.Paused || _climbing)
        {
            return;
        }
        GoOnNextPath();
    }

    /// <summary>
    /// One step toward the spot; the first half of the way turns toward the travel direction, the
    /// second half toward the facing at the spot.
    /// </summary>
    private void GoOnNextPath()
    {
        Vector3 oldPosition = transform.position;
        m_fWalkedDistance += _character.speedProperties.Speed * Time.deltaTime;
        float t = m_fLength > 0.0f ? Mathf.Clamp01(m_fWalkedDistance * m_fInvertLength) : 1.0f;
        transform.position = Vector3.Lerp(m_Start, m_Destination, t);

        m_coeffFromToDirectionRotation = Mathf.Clamp01(t * 2.0f);
        m_coeffDirectionToDestinationRotation = Mathf.Clamp01(t * 2.0f - 1.0f);
        transform.rotation = Quaternion.Slerp(Quaternion.Slerp(m_ComingFromRotation, m_DirectionRotation, m_coeffFromToDirectionRotation), m_DestinationRotation, m_coeffDirectionToDestinationRotation);
        ProcessWalkAnimation(oldPosition);

        if (t >= 1.0f)
        {
            FinishGoOnNextPath();
        }
    }

    private void FinishGoOnNextPath()
    {
        transform.rotation = m_DestinationRotation;
        _character.controller.Activate(typeof(CharacterControllerShooting));
    }

    public override void SpecificOnPause()
    {
        _character.SetAnimationPaused(true);
    }

    public override void SpecificOnResume()
    {
        _character.SetAnimationPaused(false);
    }
}
