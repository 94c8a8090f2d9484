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
    }
    void OnEnable()
    {
    }

    void Update()
    {
    }

    void EndTimer()
    {
    }

    private void disapear(GameObject sender)
    {
    }

    public override void SpecificOnPause()
    {
    }

    public override void SpecificOnResume()
    {
    }
}
