/// <summary>
/// Whether touch input is let through (Boot.SetState).
/// </summary>
public enum ETactileState
{
    E_LOCK,
    E_RUNNING
}
