using UnityEngine;

/// <summary>
/// Builds popups of a given kind and stacks them under its object.
/// </summary>
public class PopupStackManager : MonoBehaviour
{
    public IGalaxyPopup CreateCustomPopup<T>() where T : Component, IGalaxyPopup
    {
        T popup = new GameObject(typeof(T).Name).AddComponent<T>();
        popup.transform.parent = transform;
        return popup;
    }
}
