/*
 * Death state. When enabled, it plays the named death animation and times it by that clip's
 * length. After the animation the body is moved 2 units down at disapearingSpeed by a SimpleMover,
 * and on arrival the character fires its really-died event. Pausing stops both the animation and
 * the mover.
 */
using UnityEngine;

public class CharacterControllerSimpleDeath : AbstractCharacterController
{
    private SimpleMover _simpleMover;
    private bool _hasEnded;
    public string animationName;
    /// <summary>
    /// Speed used while the body disappears after the death animation.
    /// </summary>
    public float disapearingSpeed;
    private bool _animating;
    private float _animTime;
    private float _currentAnimTime;
    void Start()
    {
        _simpleMover = GetComponent<SimpleMover>();
    }
    void OnEnable()
    {
        _character.CharacterState = Character.ECharacterState.E_CHARACTER_STATE_DYING;
        _character.PlayAnimation(animationName);
        Animation anim = _character.CharacterAnimation;
        // With no animation component, name or clip, the time is 0, so the sinking starts on the
        // first unpaused frame.
        _animTime = anim != null && animationName != null && anim[animationName] != null ? anim[animationName].length : 0.0f;
        _currentAnimTime = 0.0f;
        _animating = true;
        _hasEnded = false;
    }

    void Update()
    {
        if (InGameScene.Paused || !_animating)
        {
            return;
        }
        _currentAnimTime += Time.deltaTime;
        if (_currentAnimTime >= _animTime)
        {
            // EndTimer runs at most once per death because it clears _animating first.
            EndTimer();
        }
    }

    /// <summary>
    /// The death animation is over: the body sinks out of sight.
    /// </summary>
    void EndTimer()
    {
        _animating = false;
        _simpleMover.MoveTo(transform.position + Vector3.down * 2.0f, disapearingSpeed, disapear);
    }

    private void disapear(GameObject sender)
    {
        _hasEnded = true;
        // The character raises the really-died event only after the body has finished sinking, not
        // when the animation ends.
        _character.FireCharacterEvent(Character.ECharacterEventType.E_CHARACTER_EVENT_REALLY_DIED);
    }

    public override void SpecificOnPause()
    {
        _character.SetAnimationPaused(true);
        _simpleMover.enabled = false;
    }

    public override void SpecificOnResume()
    {
        _character.SetAnimationPaused(false);
        _simpleMover.enabled = true;
    }
}
