/*
 * Queues popups and floating texts in static lists so that only one of each shows at a time. While
 * a popup shows, it turns colliders off and keeps a list of those it disabled so it can turn them
 * back on. The class is not a MonoBehaviour, and all its state is static, so one queue serves the
 * whole game. A pushed layer shows at once over the popup that shows. The floating text's finish
 * callback cannot tell which item ended, so those are treated as first in, first out. The two
 * static events announce when a series of popups or floating texts has finished.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NotificationsManager
{
    // Small concept of waiting popup
    struct WaitingPopup
    {
        public AbstractValbezoPopup popup;
        public Transform parent;
        public object[] args;
    };

    #region Popup
    // Event to let know we are done with this "serie of popup"
    public static event System.Action AllPopupAreFinished;
    /// <summary>
    /// Both popup lists start null rather than empty, so code adding to them must create them
    /// first.
    /// </summary>
    static private List<WaitingPopup> _waitingPopup = null;
    static private List<AbstractValbezoPopup> _activatedpopup;

    /// <summary>
    /// Nothing is showing and no current popup is set at start.
    /// </summary>
    static private bool _bDisplayingPopup = false;
    static private AbstractValbezoPopup _CurrentPopup = null;

    // List of all colliders disabled ( only colliders that were enabled before - so that we can reenable them
    static private List<Collider> _collidersListDisabled = new List<Collider>();

    // Small concept of waiting popup
    struct WaitingFloatingText
    {
        public SkippableFloatingText floatingText;
        public Transform parent;
        public string text;
    };

    #endregion

    #region FloatingText
    // Event to let know we are done with this FloatingText
    public static event System.Action AllFloatingTextAreFinished;
    /// <summary>
    /// Starts null, like the popup queue, until created.
    /// </summary>
    static private List<WaitingFloatingText> _waitingFloatingTexts;
    static private bool _bDisplayingFloatingText = false;

    // With this method it is not possible to know which FloatingText is Finishing
    // First pending FloatingText is taking the first
    static public void OnFloatingTextFinished()
    {
        if (_waitingFloatingTexts != null && _waitingFloatingTexts.Count > 0)
        {
            WaitingFloatingText next = _waitingFloatingTexts[0];
            _waitingFloatingTexts.RemoveAt(0);
            ShowFloatingText(next.floatingText, next.parent, next.text);
            return;
        }
        _bDisplayingFloatingText = false;
        if (AllFloatingTextAreFinished != null)
        {
            AllFloatingTextAreFinished();
        }
    }

    // Shows the text at once, or after the ones already waiting
    static public void AddFloatingText(SkippableFloatingText floatingText, Transform parent, string text)
    {
        if (!_bDisplayingFloatingText)
        {
            ShowFloatingText(floatingText, parent, text);
            return;
        }
        if (_waitingFloatingTexts == null)
        {
            _waitingFloatingTexts = new List<WaitingFloatingText>();
        }
        WaitingFloatingText waiting;
        waiting.floatingText = floatingText;
        waiting.parent = parent;
        waiting.text = text;
        _waitingFloatingTexts.Add(waiting);
    }

    static void ShowFloatingText(SkippableFloatingText floatingText, Transform parent, string text)
    {
        _bDisplayingFloatingText = true;
        SkippableFloatingText instance = UnityEngine.Object.Instantiate(floatingText) as SkippableFloatingText;
        instance.transform.parent = parent;
        instance.MoveIn(text);
    }

    #endregion Floating Text

    #region Popup

    /// <summary>
    /// Takes the same three values a WaitingPopup holds, so a popup that cannot show yet can be
    /// stored as one entry.
    /// </summary>
    static private void ShowPopup(AbstractValbezoPopup popup, Transform parent, object[] args)
    {
        if (_activatedpopup == null)
        {
            _activatedpopup = new List<AbstractValbezoPopup>();
        }
        _bDisplayingPopup = true;
        _CurrentPopup = popup;
        DisableColliders();
        if (parent != null)
        {
            popup.transform.parent = parent;
        }
        popup.args = args;
        popup.gameObject.SetActive(true);
        popup.ShowPopup(args);
        _activatedpopup.Add(popup);
    }

    // Shows the popup at once, or after the ones already waiting
    static public void AddPopup(AbstractValbezoPopup popup, Transform parent, object[] args)
    {
        if (!_bDisplayingPopup)
        {
            ShowPopup(popup, parent, args);
            return;
        }
        if (_waitingPopup == null)
        {
            _waitingPopup = new List<WaitingPopup>();
        }
        WaitingPopup waiting;
        waiting.popup = popup;
        waiting.parent = parent;
        waiting.args = args;
        _waitingPopup.Add(waiting);
    }

    static private void DisableColliders()
    {
        foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>())
        {
            if (collider.enabled && !collider.transform.IsChildOf(_CurrentPopup.transform))
            {
                collider.enabled = false;
                _collidersListDisabled.Add(collider);
            }
        }
    }

    static private void RestoreColliders()
    {
        foreach (Collider collider in _collidersListDisabled)
        {
            collider.enabled = true;
        }
        _collidersListDisabled.Clear();
    }

    // The popup that finished: a layer shows the popup under it again, else the first pending popup shows
    static public void OnPopupFinished(AbstractValbezoPopup popup)
    {
        if (_activatedpopup != null)
        {
            _activatedpopup.Remove(popup);
        }
        RestoreColliders();
        if (_popupsUnderLayers.Count > 0)
        {
            if (!_popupsUnderLayers.Remove(popup))
            {
                _CurrentPopup = _popupsUnderLayers[_popupsUnderLayers.Count - 1];
                _popupsUnderLayers.RemoveAt(_popupsUnderLayers.Count - 1);
            }
            DisableColliders();
            return;
        }
        if (_waitingPopup != null && _waitingPopup.Count > 0)
        {
            WaitingPopup next = _waitingPopup[0];
            _waitingPopup.RemoveAt(0);
            ShowPopup(next.popup, next.parent, next.args);
            return;
        }
        _bDisplayingPopup = false;
        _CurrentPopup = null;
        if (AllPopupAreFinished != null)
        {
            AllPopupAreFinished();
        }
    }

    #endregion

    #region Popup layers
    // Anchor the next pushed popup is placed under
    static private UIAnchor _anchor = null;
    // The popups shown under the pushed layers, the lowest first
    static private List<AbstractValbezoPopup> _popupsUnderLayers = new List<AbstractValbezoPopup>();

    // Ready the queues (they start null)
    static public void Init()
    {
        if (_waitingPopup == null)
        {
            _waitingPopup = new List<WaitingPopup>();
        }
        if (_activatedpopup == null)
        {
            _activatedpopup = new List<AbstractValbezoPopup>();
        }
    }

    // Close every shown popup and drop the waiting ones
    static public void Clear()
    {
        Visit(popupObject => popupObject.SetActive(false));
        _waitingPopup = null;
        _activatedpopup = null;
        _CurrentPopup = null;
        _bDisplayingPopup = false;
        _popupsUnderLayers.Clear();
        RestoreColliders();
    }

    static public void SetAnchor(UIAnchor anchor)
    {
        _anchor = anchor;
    }

    // Shows the popup at once, over the one that shows
    static public void PushLayer(AbstractValbezoPopup popup)
    {
        if (_bDisplayingPopup)
        {
            _popupsUnderLayers.Add(_CurrentPopup);
            ShowPopup(popup, null, popup.args);
            return;
        }
        AddPopup(popup, null, popup.args);
    }

    // Tell the shown popups that a setting changed
    static public void UpdateNotifications(EPopNotification notification, float value)
    {
        Visit(popupObject => popupObject.SendMessage("OnPopNotification", new object[] { notification, value }, SendMessageOptions.DontRequireReceiver));
    }

    // Call visitor on the object of every shown popup
    static public void Visit(Action<GameObject> visitor)
    {
        if (_activatedpopup == null)
        {
            return;
        }
        foreach (AbstractValbezoPopup popup in _activatedpopup)
        {
            visitor(popup.gameObject);
        }
    }
    #endregion
}
