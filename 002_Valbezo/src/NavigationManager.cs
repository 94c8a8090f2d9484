/*
 * Switches between UIPanel screens with source and destination tweens and toggles the top and
 * bottom banner panels. The current screen, a stack of earlier screens and the transition-started
 * flag are static, so every instance shares them. These fields keep their contents when one
 * instance is destroyed. The Android back handler starts as NotExitGame in the constructor and can
 * be replaced through a setter-only property. Fades run in phases, and SecondFadePhase plays the
 * destination tween forward.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class NavigationManager : MonoBehaviour
{
    /// <summary>
    /// Selects which banner panel AskForBannerChangeState acts on.
    /// </summary>
    public enum EBanner
    {
        TopBanner,
        BottomBanner
    }

    [SerializeField]
    private UIPanel _topBanner;

    [SerializeField]
    private UIPanel _botBanner;

    public AbstractValbezoPopup popupConfirm;
    public GameObject refAnchorForPopup;

    private int _iCamHeight;
    /// <summary>
    /// Starts at 1.0, a neutral factor.
    /// </summary>
    private float _factor = 1.0f;

    // For multiple transitions
    private UIPanel _Destination;
    private UIPanel _Source;

    private ETransitionType _TransitionType;

    private UITweener _DestTween;
    private UITweener _SrcTween;

    private bool _inQuitPopup = false;

    /// <summary>
    /// Marks which half of a fade is running, or None.
    /// </summary>
    enum EFadePhase
    {
        None,
        FadeOut,
        FadeIn,
    }

    bool _bInformMiddleTransition = false;

    // --------------------------------------------------------------------
    // _bTransitionStarted is here associated to StaticLaunchswitch method to be sure
    // it will ignore one transition among multiple transition call
    static private bool _bTransitionStarted = false;
    /// <summary>
    /// Static, so the current screen is shared by all instances; it starts null until assigned.
    /// </summary>
    static private UIPanel _currentScreen;
    /// <summary>
    /// No initializer, so the stack is null until code creates it.
    /// </summary>
    static private Stack<UIPanel> _NavigationHistoric;

    private System.Action _backNavigationAndroidHandler;
    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor seeds the back handler so it holds
    /// NotExitGame from creation until the property replaces it.
    /// </summary>
    NavigationManager()
    {
        _backNavigationAndroidHandler = NotExitGame;
    }

    // --------------------------------------------------------------------
    static public void LaunchSwitchStatic(UIPanel Src, UIPanel Dest, ETransitionType type)
    {
    }

    public static void SetInitialScreen(UIPanel Panel)
    {
    }

    public void LaunchSwitch(UIPanel Src, UIPanel Dest, ETransitionType type)
    {
    }


    // --------------------------------------------------------------------
    private void ComputeMovement()
    {
    }

    private void ComputeFade()
    {
    }

    // Second phase of fading (ex FadeIn with FadeOut + FadIn2 + FadeIn)
    private void SecondFadePhase(object val)
    {
        // The val argument is ignored, and its object type only lets this method fit a callback
        // taking an object.
        _DestTween.PlayForward();
    }

    // --------------------------------------------------------------------
    // Sets active state of a transform + propagates to children. If the gameObject has no renderer,
    // it won't propagate and only activates the GameObject (this is a optimization)
    // When deactivating, always deactivate the children first to avoid calling OnDisable on children
    // when the parent GameObject gets deactivated
    public static void SetActiveState(Transform t, bool state)
    {
    }

    // --------------------------------------------------------------------
    private void FinishTransition(object val)
    {
    }

    // --------------------------------------------------------------------
    // newstate : true means set Enabled :)
    public void AskForBannerChangeState(EBanner banner, bool newstate)
    {
    }

    // --------------------------------------------------------------------
    public System.Action BackNavigationAndroidHandler
    {
        // Setter only: callers can replace the handler but cannot read it back.
        set {_backNavigationAndroidHandler = value;}
    }

    void Update()
    {
    }

    // When in transition, return to the menu does not handle exiting game with back button on android
    private void NotExitGame()
    {
    }
}
