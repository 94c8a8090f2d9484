/*
 * Plays two roles. As a shown card, ShowPopup pauses the game while remembering if it was already
 * paused, disables OK, and shows the child for the current input type, updating it as the input
 * changes. UpdateSpecific enables OK after a delay in unscaled time, and OnClickOK runs once: it
 * unsubscribes, resumes only if it paused, sends the callback and finishes. As a manager, Instance
 * lazily builds an inactive holder, whose ShowPopup(path, ...) loads a prefab card, wires its
 * callback and queues it in NotificationsManager; RefreshData then copies the CONTENT label text
 * into that latest card.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class PopupTutoBFF : AbstractValbezoPopup
{
    /// <summary>
    /// Where a popup shown by path is placed on screen.
    /// </summary>
    public enum EAnchor
    {
        E_MIDDLE
    }

    /// <summary>
    /// Data handed to a popup shown by path; RefreshData applies it.
    /// </summary>
    public class PopupResources
    {
        /// <summary>
        /// SetData overwrites an existing id; GetData throws KeyNotFoundException for an id never
        /// set.
        /// </summary>
        private Dictionary<string, object> _data = new Dictionary<string, object>();

        public void SetData(string id, object data)
        {
            _data[id] = data;
        }

        public object GetData(string id)
        {
            return _data[id];
        }
    }

    /// <summary>
    /// Id of the popup's content in Resources.
    /// </summary>
    public const string CONTENT_ID = "CONTENT";

    /// <summary>
    /// Each instance has its own; RefreshData reads the one on the manager from Instance.
    /// </summary>
    private PopupResources _resources = new PopupResources();

    /// <summary>
    /// On close the game is resumed only if this popup did the pausing, so a popup over a paused
    /// screen leaves it paused.
    /// </summary>
    private bool _wasPausedBeforeShowPopup;

    [SerializeField]
    private float _timeBeforeAllowOk;

    [SerializeField]
    private UIButton _buttonOk;

    [SerializeField]
    private GameObject _specificMouseInputChild;

    [SerializeField]
    private GameObject _specificTouchInputChild;

    [SerializeField]
    private GameObject _specificPadInputChild;

    [SerializeField]
    private GameObject _target;

    [SerializeField]
    private string _targetFunctionName;

    private float _timeAccu;
    /// <summary>
    /// Guards the close so a second click or back press does not resume, call back or finish twice.
    /// </summary>
    private bool _bClosePopupCalled;

    private void OnClickOK()
    {
        if (_bClosePopupCalled)
        {
            return;
        }
        _bClosePopupCalled = true;
        // Unsubscribed first so a closed card no longer reacts to input changes.
        InputStateMachine.inputHasChanged -= RefreshInputs;
        if (!_wasPausedBeforeShowPopup)
        {
            InGameScene.Resume();
        }
        if (_target != null)
        {
            _target.SendMessage(_targetFunctionName);
        }
        OnFinish();
    }

    public override void UpdateSpecific()
    {
        _timeAccu += Time.unscaledDeltaTime;
        // The isEnabled check sets the button once instead of every frame.
        if (_timeAccu >= _timeBeforeAllowOk && !_buttonOk.isEnabled)
        {
            _buttonOk.isEnabled = true;
        }
    }

    public override void ShowPopup(object[] args)
    {
        _wasPausedBeforeShowPopup = InGameScene.Paused;
        InGameScene.Pause();
        _timeAccu = 0f;
        _bClosePopupCalled = false;
        _buttonOk.isEnabled = false;
        InputStateMachine.inputHasChanged += RefreshInputs;
        // Applies the current input at once; the old input argument is not read.
        RefreshInputs(InputStateMachine.CurrentInputType, InputStateMachine.CurrentInputType);
    }

    private void RefreshInputs(InputStateMachine.EInputType oldInput, InputStateMachine.EInputType newInput)
    {
        // At most one child shows; an input type other than mouse, touch or pad hides all three.
        SetActiveIfNotNull(_specificMouseInputChild, newInput == InputStateMachine.EInputType.MOUSE);
        SetActiveIfNotNull(_specificTouchInputChild, newInput == InputStateMachine.EInputType.TOUCH);
        SetActiveIfNotNull(_specificPadInputChild, newInput == InputStateMachine.EInputType.PAD);
    }

    private void SetActiveIfNotNull(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public override void OnBackActionCalled()
    {
        if (_buttonOk.isEnabled)
        {
            OnClickOK();
        }
    }

    #region Popup shown by path
    // The manager that shows popups by path: an inactive holder, never shown itself
    private static PopupTutoBFF _instance;
    /// <summary>
    /// Only the latest card shown by path; RefreshData writes into it.
    /// </summary>
    private PopupTutoBFF _shownPopup;

    public static PopupTutoBFF Instance
    {
        get
        {
            if (_instance == null)
            {
                // The holder stays inactive, so Unity sends its component no Awake, Start or
                // Update.
                GameObject holder = new GameObject("PopupTutoBFF");
                holder.SetActive(false);
                _instance = holder.AddComponent<PopupTutoBFF>();
            }
            return _instance;
        }
    }

    public PopupResources Resources
    {
        get
        {
            return _resources;
        }
    }

    // Every popup is modal and placed from the middle of the screen
    public void ShowPopup(string path, EAnchor anchor, float x, float y, string callbackName, GameObject target, bool modal)
    {
        // Resources.Load returns null for an unknown path, so Instantiate then throws; the loaded
        // asset must be a GameObject prefab for the cast.
        GameObject shown = (GameObject)Instantiate(UnityEngine.Resources.Load(path));
        shown.SetActive(false);
        // The prefab root must carry a PopupTutoBFF, or the next line throws
        // NullReferenceException.
        _shownPopup = shown.GetComponent<PopupTutoBFF>();
        _shownPopup._target = target;
        _shownPopup._targetFunctionName = callbackName;
        // The card is marked for destruction when it finishes, as each call makes a new instance.
        _shownPopup.bDestroyOnFinish = true;
        // x and y become the local position; anchor and modal are not read.
        shown.transform.localPosition = new Vector3(x, y, 0f);
        NotificationsManager.AddPopup(_shownPopup, null, null);
    }

    // The content popup's text goes into the shown popup
    public void RefreshData()
    {
        Component content = (Component)_resources.GetData(CONTENT_ID);
        // Takes the first UILabel on each side, inactive ones included; it throws if CONTENT_ID
        // was never set or no card has been shown yet.
        _shownPopup.GetComponentInChildren<UILabel>(true).text = content.GetComponentInChildren<UILabel>(true).text;
    }
    #endregion
}
