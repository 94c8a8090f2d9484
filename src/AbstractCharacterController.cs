/*
 * Base for the behaviours a character switches between. Awake caches the Character component,
 * which subclasses can then use in OnEnable because Awake runs first on the same object. It also
 * subscribes to the scene's exit, pause and resume events. Those handlers are removed exactly
 * once, on scene exit or on destruction, whichever comes first. Pause and resume reach a subclass
 * only while its component is enabled, so only the active state reacts to them.
 */
using UnityEngine;

/// <summary>
/// Base for per-state character behaviours. OnPause and OnResume are not virtual, so subclasses
/// hook in through SpecificOnPause and SpecificOnResume.
/// </summary>
public abstract class AbstractCharacterController : MonoBehaviour
{
    protected Character _character;
    private AnimationState _walkAnimCache;

    private void OnDestroy()
    {
        OnStartExitScene();
    }

    private void Awake()
    {
        _character = GetComponent<Character>();
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameScene.PauseEvent += OnPause;
        InGameScene.ResumeEvent += OnResume;
        // Lets OnStartExitScene know there are subscriptions to remove; it is cleared there so a
        // later OnDestroy does nothing.
        _registeredOnExitScene = true;
    }

    private bool _registeredOnExitScene = false;

    private void OnStartExitScene()
    {
        if (_registeredOnExitScene)
        {
            InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
            InGameScene.PauseEvent -= OnPause;
            InGameScene.ResumeEvent -= OnResume;
            _registeredOnExitScene = false;
        }
    }

    /// <summary>
    /// The walk animation runs as fast as the character moved since oldPosition.
    /// </summary>
    protected void ProcessWalkAnimation(Vector3 oldPosition)
    {
        Animation anim = _character.CharacterAnimation;
        // A zero deltaTime would divide by zero in the speed formula below.
        if (anim == null || Time.deltaTime <= 0.0f)
        {
            return;
        }
        _walkAnimCache = anim[_character.walkProperties.CurrentAnimationName];
        if (_walkAnimCache != null)
        {
            // Distance moved this frame, times _timePerMeterFrame, over the frame time. For
            // example, 0.1 units in 0.02 s with _timePerMeterFrame 2 gives 0.1 × 2 / 0.02 = 10.
            _walkAnimCache.speed = Vector3.Distance(oldPosition, transform.position) * _character.walkProperties._timePerMeterFrame / Time.deltaTime;
        }
    }

    public abstract void SpecificOnPause();
    public abstract void SpecificOnResume();

    public void OnPause()
    {
        // A disabled behaviour ignores pause and resume, even though it stays subscribed.
        if (enabled)
        {
            SpecificOnPause();
        }
    }

    public void OnResume()
    {
        if (enabled)
        {
            SpecificOnResume();
        }
    }
}
