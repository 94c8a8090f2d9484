/*
 * Base for popups: a subclass must implement ShowPopup, which takes an object array, and
 * OnBackActionCalled; UpdateSpecific is an optional hook with an overridable default.
 */
using UnityEngine;

public abstract class AbstractValbezoPopup : MonoBehaviour
{
    public bool bDestroyOnFinish;
    public AudioClip clip;
    public AbstractValbezoPopup linkedPrefab;

    /// <summary>
    /// Public, so the caller that opens a popup can store the arguments on it.
    /// </summary>
    public object[] args;

    void OnEnable()
	{
	}
    
    public void OnFinish()
    {
    }

    protected void Update()
    {
    }

    public abstract void ShowPopup(object[] args);

    public abstract void OnBackActionCalled();

    public virtual void UpdateSpecific()
    {
    }
}
