using System.Collections.Generic;
using UnityEngine;

public class TutoMenuManagerBFF : MonoBehaviour
{
    /// <summary>
    /// Static and null at start, so every TutoMenuManagerBFF shares it.
    /// </summary>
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

    /// <summary>
    /// Not serialized, so it stays null until one of the six lists is assigned.
    /// </summary>
    private List<UIPanel> _currentPanel;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    public void Activate()
    {
    }

    public void DisplayTuto(ETuto eTuto)
    {
    }

    public void HideTuto(ETuto eTuto)
    {
    }

    /// <summary>
    /// Six members, numbered 0 to 5 in declaration order.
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
