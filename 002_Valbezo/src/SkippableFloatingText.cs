/*
 * Shows one floating message with a label and background sprite. Three UITweeners move it in, fade
 * it and move it out. The four serialized durations set the length of each stage.
 */
using System;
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
    }

    // Init and launch the tweeners
    void InitAndLaunchTweeners()
    {
    }

    // At the end of the move in, need to wait few sec then fade of the floating text
    void MoveInDone()
    {
    }

    // To call on end of the Fade
    void Finish()
    {
    }

    // Translation from falling at center of screen to culling at center bottom of screen
    void MoveOut()
    {
    }

    // Caps how long the text stays on screen
    public void SetMaxTime(float maxTime)
    {
        throw new NotImplementedException();
    }
}
