/*
 * Tracks the current tab among the child TabButtonBFF objects. The static instance is set in Awake
 * and cleared in OnDestroy. TabButtonBFF.OnClick reaches SetCurrentTabButton through it. Start
 * sets every child to Current or Clickable, which also re-enables any disabled tab.
 */
using UnityEngine;

public class TabManagerBFF : MonoBehaviour
{
    private TabButtonBFF _currentButton;

    /// <summary>
    /// Static and null at start, so every TabManagerBFF shares this field.
    /// </summary>
    private static TabManagerBFF _instance = null;

    public static TabManagerBFF Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        EnableAllButtonsOnMap();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void OnStateChanged()
    {
        foreach (TabButtonBFF tab in GetComponentsInChildren<TabButtonBFF>(true))
        {
            UpdateMapButtonState(tab);
        }
    }

    // A disabled tab stays disabled; the others follow the current one
    public void UpdateMapButtonState(TabButtonBFF item)
    {
        if (item.State != TabButtonBFF.EButtonState.E_DISABLED)
        {
            // For example, with three tabs where the second is current and the third disabled, the
            // first becomes Clickable, the second Current, and the third stays Disabled.
            item.State = item == _currentButton ? TabButtonBFF.EButtonState.E_CURRENT : TabButtonBFF.EButtonState.E_CLICKABLE;
        }
    }

    TabButtonBFF Find(string buttonName)
    {
        foreach (TabButtonBFF tab in GetComponentsInChildren<TabButtonBFF>(true))
        {
            if (tab.name == buttonName)
            {
                return tab;
            }
        }
        // A name that no child GameObject has gives null.
        return null;
    }

    /// <summary>
    /// There are two overloads: one looks the button up by name, the other takes the reference
    /// directly.
    /// </summary>
    public void SetCurrentTabButton(string buttonName)
    {
        SetCurrentTabButton(Find(buttonName));
    }

    public void SetCurrentTabButton(TabButtonBFF tabbutton)
    {
        if (_currentButton != null)
        {
            // The old current tab becomes clickable again before the new one takes the Current
            // state.
            _currentButton.State = TabButtonBFF.EButtonState.E_CLICKABLE;
        }
        _currentButton = tabbutton;
        tabbutton.State = TabButtonBFF.EButtonState.E_CURRENT;
    }

    public void DisableTabButton(TabButtonBFF tabbutton)
    {
        tabbutton.State = TabButtonBFF.EButtonState.E_DISABLED;
    }

    public void DisableTabButtonByName(string buttonName)
    {
        DisableTabButton(Find(buttonName));
    }

    public void EnableAllButtonsOnMap()
    {
        foreach (TabButtonBFF tab in GetComponentsInChildren<TabButtonBFF>(true))
        {
            // Unlike UpdateMapButtonState, this overwrites Disabled too.
            tab.State = tab == _currentButton ? TabButtonBFF.EButtonState.E_CURRENT : TabButtonBFF.EButtonState.E_CLICKABLE;
        }
    }
}
