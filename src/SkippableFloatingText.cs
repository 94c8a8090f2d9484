/*
 * Shows one floating message with a label and background sprite. Three UITweeners move it in, fade
 * it and move it out. The four serialized durations set the length of each stage.
 */
using System.Linq;
using UnityEngine;

public class SkippableFloatingText : MonoBehaviour
{
    [SerializeField]
    private UILabel _text;

    [SerializeField]
    private UISprite _background;

    /// <summary>
    /// Not serialized, so the three tweeners hold nothing until code assigns them.
    /// </summary>
    UITweener _moveInTweener;
    UITweener _fadeTweener;
    UITweener _moveOutTweener;

    [SerializeField]
    private float _moveInDuration;          // Time from start to center

    [SerializeField]
    private float _durationBeforeFade;      // Time for falling at center of screen befor disapearing

    [SerializeField]
    private float _fadeDuration;            // Time for disapearing

    [SerializeField]
    private float _moveOutDuration;         // Time to go away

    // Use this for initialization
    public void MoveIn(string loc)
    {
        Localiser.Instance.UpdateLocalize(_text, loc);
        gameObject.SetActive(true);
        InitAndLaunchTweeners();
    }

    // Init and launch the tweeners
    void InitAndLaunchTweeners()
    {
        _moveInTweener = TweenPosition.Begin(gameObject, _moveInDuration, Vector3.zero);
        _moveInTweener.onFinished = tween => MoveInDone();
    }

    // At the end of the move in, need to wait few sec then fade of the floating text
    void MoveInDone()
    {
        _fadeTweener = TweenAlpha.Begin(gameObject, _fadeDuration, 0f);
        _fadeTweener.delay = _durationBeforeFade;
        _fadeTweener.onFinished = tween => Finish();
        MoveOut();
    }

    // To call on end of the Fade
    void Finish()
    {
        NotificationsManager.OnFloatingTextFinished();
        Destroy(gameObject);
    }

    // Translation from falling at center of screen to culling at center bottom of screen
    void MoveOut()
    {
        _moveOutTweener = TweenPosition.Begin(gameObject, _moveOutDuration, new Vector3(0f, -Screen.height / 2f, 0f));
        _moveOutTweener.delay = _durationBeforeFade;
    }

    // Caps how long the text stays on screen
    public void SetMaxTime(float maxTime)
    {
        _durationBeforeFade = Mathf.Min(_durationBeforeFade, maxTime);
    }
}
