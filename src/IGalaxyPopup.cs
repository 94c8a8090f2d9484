/// <summary>
/// A popup built by a PopupStackManager.
/// </summary>
public interface IGalaxyPopup
{
    void Init();
}
