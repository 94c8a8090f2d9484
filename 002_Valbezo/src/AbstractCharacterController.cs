using UnityEngine;

/// <summary>
/// Base for per-state character behaviours. OnPause and OnResume are not virtual, so subclasses
/// hook in through SpecificOnPause and SpecificOnResume.
/// </summary>
public abstract class AbstractCharacterController : MonoBehaviour
{
    private Character _character;
    private AnimationState _walkAnimCache;

    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    private bool _registeredOnExitScene = false;

    private void OnStartExitScene()
    {
    }

    protected void ProcessWalkAnimation(Vector3 oldPosition)
    {
    }

    public abstract void SpecificOnPause();
    public abstract void SpecificOnResume();

    public void OnPause()
    {
    }

    public void OnResume()
    {
    }
}
