using UnityEngine;

/// <summary>
/// Helpers on GameObject hierarchies.
/// </summary>
public static class Utils
{
    /// <summary>
    /// The component T of the first child of go that has one, or null.
    /// </summary>
    public static T FindAChildWithComponent<T>(GameObject go) where T : Component
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            T component = go.transform.GetChild(i).GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// The component T of the descendant of root named name (inactive ones included), or null.
    /// </summary>
    public static T FindInChildren<T>(Component root, string name) where T : Component
    {
        foreach (T component in root.GetComponentsInChildren<T>(true))
        {
            if (component.name == name)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Each medal shows its sprite when won, its "No" sprite otherwise (both in EMedal order).
    /// </summary>
    public static void ShowMedals(UISprite[] medals, UISprite[] notWonMedals, bool[] won)
    {
        for (int i = 0; i < medals.Length; i++)
        {
            medals[i].enabled = won[i];
            notWonMedals[i].enabled = !won[i];
        }
    }

    /// <summary>
    /// Sets the flag of one medal among the three (service cross, service star, soldier medal).
    /// </summary>
    public static void SetMedalFlag(ScoreManager.EMedal medal, bool won, ref bool serviceCross, ref bool serviceStar, ref bool soldierMedal)
    {
        switch (medal)
        {
            case ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS:
                serviceCross = won;
                break;
            case ScoreManager.EMedal.E_MEDAL_SERVICE_STAR:
                serviceStar = won;
                break;
            default:
                soldierMedal = won;
                break;
        }
    }
}
