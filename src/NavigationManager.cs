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

    // Told the source and the destination of every finished switch
    public static event Action<UIPanel, UIPanel> onSwitchFinishedEvent;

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
        if (!_bTransitionStarted)
        {
            FindObjectOfType<NavigationManager>().LaunchSwitch(Src, Dest, type);
        }
    }

    public static void SetInitialScreen(UIPanel Panel)
    {
        _currentScreen = Panel;
        _NavigationHistoric = new Stack<UIPanel>();
    }

    // The screen shown now, and the one a back navigation returns to (null when there is none).
    public static UIPanel CurrentScreen
    {
        get { return _currentScreen; }
    }

    public static UIPanel PreviousScreen
    {
        get { return (_NavigationHistoric != null && _NavigationHistoric.Count > 0) ? _NavigationHistoric.Peek() : null; }
    }

    public void LaunchSwitch(UIPanel Src, UIPanel Dest, ETransitionType type)
    {
        _bTransitionStarted = true;
        _Source = Src;
        _Destination = Dest;
        _TransitionType = type;
        _Source.BroadcastMessage("onSwitchStartExit", SendMessageOptions.DontRequireReceiver);
        if (_TransitionType == ETransitionType.Movement)
        {
            ComputeMovement();
        }
        else
        {
            ComputeFade();
        }
    }

    private const float kTransitionDuration = 0.5f;

    // --------------------------------------------------------------------
    // The source leaves upwards while the destination comes up from one screen below.
    private void ComputeMovement()
    {
        _iCamHeight = Screen.height;
        Vector3 offset = new Vector3(0f, _iCamHeight * _factor, 0f);
        _SrcTween = TweenPosition.Begin(_Source.gameObject, kTransitionDuration, offset);
        _Destination.transform.localPosition = -offset;
        ShowDestination();
        _DestTween = TweenPosition.Begin(_Destination.gameObject, kTransitionDuration, Vector3.zero);
        _DestTween.onFinished = FinishTransition;
    }

    // The source fades out, then the destination shows and fades in.
    private void ComputeFade()
    {
        _SrcTween = TweenAlpha.Begin(_Source.gameObject, kTransitionDuration * 0.5f, 0f);
        _Destination.alpha = 0f;
        _DestTween = TweenAlpha.Begin(_Destination.gameObject, kTransitionDuration * 0.5f, 1f);
        _DestTween.enabled = false;
        _DestTween.onFinished = FinishTransition;
        _SrcTween.onFinished = delegate(UITweener tween)
        {
            ShowDestination();
            SecondFadePhase(tween);
        };
    }

    private void ShowDestination()
    {
        SetActiveState(_Destination.transform, true);
        _Destination.BroadcastMessage("onSwitchMiddle", SendMessageOptions.DontRequireReceiver);
    }

    // Second phase of fading (ex FadeIn with FadeOut + FadIn2 + FadeIn)
    private void SecondFadePhase(object tween)
    {
        // The tween argument is ignored, and its object type only lets this method fit a callback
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
        if (state)
        {
            t.gameObject.SetActive(true);
        }
        if (t.renderer != null)
        {
            foreach (Transform child in t)
            {
                SetActiveState(child, state);
            }
        }
        if (!state)
        {
            t.gameObject.SetActive(false);
        }
    }

    // --------------------------------------------------------------------
    // Going to the screen on top of the history is a back navigation: it pops instead of pushing.
    private void FinishTransition(object tween)
    {
        SetActiveState(_Source.transform, false);
        _Source.alpha = 1f;
        _Source.transform.localPosition = Vector3.zero;
        if (_NavigationHistoric == null)
        {
            _NavigationHistoric = new Stack<UIPanel>();
        }
        if (_NavigationHistoric.Count > 0 && _NavigationHistoric.Peek() == _Destination)
        {
            _NavigationHistoric.Pop();
        }
        else
        {
            _NavigationHistoric.Push(_Source);
        }
        _currentScreen = _Destination;
        _bTransitionStarted = false;
        if (onSwitchFinishedEvent != null)
        {
            onSwitchFinishedEvent(_Source, _Destination);
        }
        _Destination.BroadcastMessage("onSwitchFinished", SendMessageOptions.DontRequireReceiver);
    }

    // --------------------------------------------------------------------
    // newstate : true means set Enabled :)
    public void AskForBannerChangeState(EBanner banner, bool newstate)
    {
        (banner == EBanner.TopBanner ? _topBanner : _botBanner).enabled = newstate;
    }

    // --------------------------------------------------------------------
    public System.Action BackNavigationAndroidHandler
    {
        // Setter only: callers can replace the handler but cannot read it back.
        set {_backNavigationAndroidHandler = value;}
    }

    void Update()
    {
        if (Application.platform != RuntimePlatform.Android || !Input.GetKeyDown(KeyCode.Escape) || _inQuitPopup)
        {
            return;
        }
        if (_bTransitionStarted)
        {
            NotExitGame();
        }
        else if (PreviousScreen != null)
        {
            LaunchSwitch(_currentScreen, PreviousScreen, ETransitionType.Movement);
        }
        else if (popupConfirm != null)
        {
            _inQuitPopup = true;
            popupConfirm.OnDismiss += delegate { _inQuitPopup = false; };
            popupConfirm.Show();
        }
        else
        {
            _backNavigationAndroidHandler();
        }
    }

    // When in transition, return to the menu does not handle exiting game with back button on android
    private void NotExitGame()
    {
    }

    // The exit confirm's Yes
    private void ExitGame()
    {
        Application.Quit();
    }
}
