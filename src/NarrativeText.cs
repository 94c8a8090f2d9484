using UnityEngine;

/// <summary>
/// A contextual text than can appear somewhere in the screen
/// </summary>
public class NarrativeText : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

    private TweenAlpha _tween = null;
    private bool _waiting = false;
    private float _timeAccu = 0f;
    private float _waitingTime = 0f;

    // Text and timing set by the tutorials before StartAnim.
    private string _locId;
    private bool _isPermanent;
    private float _duration;

    private void Awake()
    {
        // The label starts invisible, and only the tween in DisplayText brings its alpha up.
        _label.alpha = 0f;
    }

    private void Update()
    {
        if(_waiting)
        {
            _timeAccu += Time.deltaTime;

            // The duration is a delay before showing, not a display time. For example, 2f fades
            // the text in after about 2 s of accumulated Time.deltaTime.
            if(_timeAccu >= _waitingTime)
            {
                _waiting = false;

                DisplayText();
            }
        }
    }

    /// <summary>
    /// Safe tween destruction
    /// </summary>
    private void DestroyTween()
    {
        if (_tween)
        {
            Destroy(_tween);

            _tween = null;
        }
    }

    /// <summary>
    /// No fade nor display duration.
    /// </summary>
    /// <param name="locId">The localization ID to reach the correct bubble text</param>
    public void DisplayWithText(string locId)
    {
        DisplayWithText(locId, false, 0f);
    }

    /// <summary>
    /// No fade but display duration for some time.
    /// </summary>
    /// <param name="locId">The localization ID to reach the correct bubble text</param>
    /// <param name="displayTextDuration">The time the text will remain upon the soldier</param>
    public void DisplayWithText(string locId, float displayTextDuration)
    {
        DisplayWithText(locId, false, displayTextDuration);
    }

    /// <summary>
    /// Display bubble text with options
    /// </summary>
    /// <param name="fade">Boolean to fade or not</param>
    /// <param name="displayTextDuration">The time the text will remain upon the soldier</param>
    private void DisplayWithText(string locId, bool fade, float displayTextDuration)
    {
        if(gameObject.activeSelf == false)
            gameObject.SetActive(true);

        Localiser.Instance.UpdateLocalize(_label, locId);

        // Any running fade is removed before new text, so two tweens never drive the same alpha.
        DestroyTween();

        if(displayTextDuration > 0.0f)
        {
            _waiting = true;
            // Hidden until the delay has passed, even when a text is on screen.
            _label.alpha = 0f;

            //display it for a bit of time
            _timeAccu = 0f;
            _waitingTime = displayTextDuration;
        }
        else
        {
            // The layout is forced only on the immediate path. The delayed path shows the text
            // without this call.
            LayotUpdater.Instance.ForceNGUILayotUpdate();
            DisplayText();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        DestroyTween();
    }

    public void DisplayText()
    {

        // Fades alpha to 1 over 1 second. The handle is kept so DestroyTween can remove it.
        _tween = TweenAlpha.Begin(_label, 1f, 1f);
    }

    public void SetIsPermanent(bool isPermanent)
    {
        _isPermanent = isPermanent;
    }

    public void SetDuration(float duration)
    {
        _duration = duration;
    }

    public void SetText(string locId)
    {
        _locId = locId;
    }

    public void StartAnim()
    {
        if (_isPermanent)
        {
            DisplayWithText(_locId);
        }
        else
        {
            DisplayWithText(_locId, _duration);
        }
    }

}
