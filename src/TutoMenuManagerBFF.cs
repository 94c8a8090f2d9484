/*
 * Runs the menu tutorial as panel groups, one per ETuto step, and shows them only while active.
 * Start activates it when the saved MenuTutoDone flag is false and the first tutorial mission is
 * not due. DisplayTuto hides the current group and shows the one asked for, sending the map to the
 * map-to-weapon group once past the first step. It ends the tutorial when the map is reached from
 * the back-to-map step. HideTuto for E_BACK_TO_MAP while active stores the flag and saves the
 * game.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo.Game;

public class TutoMenuManagerBFF : MonoBehaviour
{
    private static TutoMenuManagerBFF _instance = null;

    [SerializeField]
    private List<UIPanel> _panelTutoMap;

    [SerializeField]
    private List<UIPanel> _panelTutoBrief;

    [SerializeField]
    private List<UIPanel> _panelTutoMapToWeapon;

    [SerializeField]
    private List<UIPanel> _panelTutoWeapon;

    [SerializeField]
    private List<UIPanel> _panelTutoUpgrade;

    [SerializeField]
    private List<UIPanel> _panelTutoBackToMapFromUpgrade;

    private List<UIPanel> _currentPanel;

    private bool _bActive;

    public static TutoMenuManagerBFF Instance
    {
        get { return _instance; }
    }

    private const string kMenuTutoDoneKey = "MenuTutoDone";

    /// <summary>
    /// Saved: the menu tutorial ran to its end.
    /// </summary>
    public static bool MenuTutoDone
    {
        get { return ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kMenuTutoDoneKey, false); }
        set { ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, kMenuTutoDoneKey, value); }
    }

    // The panel lists in ETuto order.
    private List<UIPanel>[] AllSteps
    {
        // A new array on each read, indexed by (int)ETuto, so this order must match the enum.
        get { return new List<UIPanel>[] { _panelTutoMap, _panelTutoBrief, _panelTutoMapToWeapon, _panelTutoWeapon, _panelTutoUpgrade, _panelTutoBackToMapFromUpgrade }; }
    }

    private static void ShowPanels(List<UIPanel> panels, bool show)
    {
        foreach (UIPanel panel in panels)
        {
            panel.gameObject.SetActive(show);
        }
    }

    private void Awake()
    {
        _instance = this;
        // Every group starts hidden; nothing shows until DisplayTuto.
        foreach (List<UIPanel> panels in AllSteps)
        {
            ShowPanels(panels, false);
        }
    }

    private void Start()
    {
        if (!MenuTutoDone && !TutoManager.ShouldLaunchTutoMission1)
        {
            Activate();
        }
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void Activate()
    {
        _bActive = true;
    }

    public void DisplayTuto(ETuto eTuto)
    {
        if (!_bActive)
        {
            return;
        }
        // Back on the map after the upgrade, the tutorial ends
        if (eTuto == ETuto.E_MAP && _currentPanel == _panelTutoBackToMapFromUpgrade)
        {
            HideTuto(ETuto.E_BACK_TO_MAP);
            return;
        }
        // Example: the first E_MAP, with no current group, shows the map group; after E_BRIEF a
        // later E_MAP shows the map-to-weapon group.
        eTuto = MapStep(eTuto);
        if (_currentPanel != null)
        {
            ShowPanels(_currentPanel, false);
        }
        _currentPanel = AllSteps[(int)eTuto];
        ShowPanels(_currentPanel, true);
    }

    public void HideTuto(ETuto eTuto)
    {
        // Hides the group even when inactive; _currentPanel is left as it is.
        ShowPanels(AllSteps[(int)MapStep(eTuto)], false);
        if (_bActive && eTuto == ETuto.E_BACK_TO_MAP)
        {
            _bActive = false;
            // Only this path sets the saved flag, so an unfinished tutorial runs again on the next
            // start.
            MenuTutoDone = true;
            ValbezoGame.SaveGame();
        }
    }

    // Once past its first step, the map points to the armory
    private ETuto MapStep(ETuto eTuto)
    {
        return eTuto == ETuto.E_MAP && _currentPanel != null && _currentPanel != _panelTutoMap ? ETuto.E_MAP_TO_WEAPON : eTuto;
    }

    /// <summary>
    /// Values index AllSteps, so the order must match it.
    /// </summary>
    public enum ETuto
    {
        E_MAP,
        E_BRIEF,
        E_MAP_TO_WEAPON,
        E_WEAPON_TO_UPGRADE,
        E_UPGRADE,
        E_BACK_TO_MAP
    }
}
