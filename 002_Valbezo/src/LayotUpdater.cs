using UnityEngine;

/// <summary>
/// Brings the NGUI layout (anchors, panels) up to date on demand.
/// </summary>
public class LayotUpdater
{
    private static LayotUpdater _instance = new LayotUpdater();

    public static LayotUpdater Instance
    {
        get
        {
            return _instance;
        }
    }

    public void ForceNGUILayotUpdate()
    {
        foreach (UIGrid grid in Object.FindObjectsOfType(typeof(UIGrid)))
        {
            grid.Reposition();
        }
    }
}
