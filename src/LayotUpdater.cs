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
        // An anchor placed once is placed again when enabled
        foreach (UIAnchor anchor in Object.FindObjectsOfType<UIAnchor>())
        {
            anchor.enabled = true;
        }
    }
}
