using UnityEngine;

public class ClimbAnimationObserver : MonoBehaviour
{
    /// <summary>
    /// Animation state and bone root are looked up once in Start, then read every LateUpdate.
    /// </summary>
    private Animation _characterAnimation;
    private AnimationState _climbAnimationState;
    private Transform _boneRootTransform;

    public const string kClimbAnimationName = "climb";
    private Vector3 _boneRootRestPosition;
    private Vector3 _climbStartPosition;
    private bool _climbing;

    void Start()
    {
        Character character = GetComponent<Character>();
        _characterAnimation = character.CharacterAnimation;
        _climbAnimationState = _characterAnimation[kClimbAnimationName];
        _boneRootTransform = character.BonesRoot.transform;
        _boneRootRestPosition = _boneRootTransform.localPosition;
    }

    /// <summary>
    /// Runs after Unity applies animation for the frame, so it sees the climb pose of that frame.
    /// While climbing, the root is carried by what the animation moved the bone root; at the end of
    /// the climb the walk to the spot goes on from there.
    /// </summary>
    void LateUpdate()
    {
        bool climbing = _climbAnimationState.enabled && _climbAnimationState.normalizedTime < 1.0f;
        if (climbing)
        {
            if (!_climbing)
            {
                _climbStartPosition = transform.position;
            }
            transform.position = _climbStartPosition + transform.rotation * (_boneRootTransform.localPosition - _boneRootRestPosition);
            _boneRootTransform.localPosition = _boneRootRestPosition;
        }
        else if (_climbing)
        {
            GetComponent<CharacterControllerWalkingBetweenTwoPaths>().InitAfterClimbing();
        }
        _climbing = climbing;
    }
}
