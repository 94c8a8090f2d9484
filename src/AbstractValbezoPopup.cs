/*
 * Base for popups: a subclass must implement ShowPopup, which takes an object array, and
 * OnBackActionCalled; UpdateSpecific is an optional hook with an overridable default.
 */
using System;
using UnityEngine;

public abstract class AbstractValbezoPopup : MonoBehaviour
{
    /// <summary>
    /// Which close buttons a popup shows.
    /// </summary>
    public enum ECloseButtonFlags
    {
        NONE
    }

    /// <summary>
    /// Raised when the popup closes.
    /// </summary>
    public event Action OnDismiss;

    public bool bDestroyOnFinish;
    public AudioClip clip;
    public AbstractValbezoPopup linkedPrefab;

    /// <summary>
    /// Public, so the caller that opens a popup can store the arguments on it.
    /// </summary>
    public object[] args;

    void OnEnable()
	{
        if (clip != null && audio != null)
        {
            audio.PlayOneShot(clip);
        }
	}
    
    public void OnFinish()
    {
        if (bDestroyOnFinish)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
        NotificationsManager.OnPopupFinished(this);
        if (OnDismiss != null)
        {
            OnDismiss();
        }
    }

    protected void Update()
    {
        UpdateSpecific();
    }

    public virtual void ShowPopup(object[] args)
    {
    }

    public virtual void OnBackActionCalled()
    {
        OnFinish();
    }

    public virtual void UpdateSpecific()
    {
    }

    public void Show()
    {
        NotificationsManager.PushLayer(this);
    }

    // The popup's text is its first label
    public void SetNarrativeText(string locId, string debugLogMessage, bool useSpecificLocAccordingToInput)
    {
        Debug.Log(debugLogMessage);
        Localiser.Instance.UpdateLocalize(GetComponentInChildren<UILabel>(true), locId);
    }
}
