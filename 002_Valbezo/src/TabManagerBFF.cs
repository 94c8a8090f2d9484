using UnityEngine;

public class TabManagerBFF : MonoBehaviour
{
    private TabButtonBFF _currentButton;

    /// <summary>
    /// Static and null at start, so every TabManagerBFF shares this field.
    /// </summary>
    private static TabManagerBFF _instance = null;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    private void OnStateChanged()
    {
    }

    public void UpdateMapButtonState(TabButtonBFF item)
    {
    }

    /// <summary>
    /// There are two overloads: one looks the button up by name, the other takes the reference
    /// directly.
    /// </summary>
    public void SetCurrentTabButton(string buttonName)
    {
    }

    public void SetCurrentTabButton(TabButtonBFF tabbutton)
    {
    }

    public void DisableTabButton(TabButtonBFF tabbutton)
    {
    }

    public void DisableTabButtonByName(string buttonName)
    {
    }

    public void EnableAllButtonsOnMap()
    {
    }
}
