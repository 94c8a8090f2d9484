using UnityEngine;

public class ClimbAnimationObserver : MonoBehaviour
{
    /// <summary>
    /// Animation state and bone root are looked up once in Start, then read every LateUpdate.
    /// </summary>
    private Animation _characterAnimation;
    private AnimationState _climbAnimationState;
    private Transform _boneRootTransform;

    void Start()
    {
    }

    /// <summary>
    /// Runs after Unity applies animation for the frame, so it sees the climb pose of that frame.
    /// </summary>
    void LateUpdate()
    {
    }
}
