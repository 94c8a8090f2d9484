/// <summary>
/// How NavigationManager switches from one screen to the next: ComputeMovement or ComputeFade.
/// </summary>
public enum ETransitionType
{
    Movement,
    Fade
}
