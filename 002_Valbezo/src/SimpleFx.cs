using UnityEngine;
using System.Collections.Generic;
using System;

public partial class SimpleFx : AbstractStoppableFx {
    /// <summary>
    /// Passed to every element's Play when the effect starts.
    /// </summary>
    [SerializeField]
    private bool _loop;
    
    [SerializeField]
    private List<ParticleSystemInfo> _particleSystemsAtStart;

    [SerializeField]
    private List<RandomAnimation> _animationsAtStart;

    [SerializeField]
    private List<RandomSound> _soundsAtStart;

    [SerializeField]
    private List<CameraShakeInfo> _cameraShakeAtStart;

    [SerializeField]
    private List<StaticFxElement> _staticElementAtStart;

    private List<SimpleFxElement> _elementsAtStart;

    /// <summary>
    /// True while at least one element reports it is still running; recomputed every frame.
    /// </summary>
    private bool _playing = false;

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    private bool _registeredOnExitScene;

    #region Members for the users of the effect

    /// <summary>
    /// The pool this effect is drawn from.
    /// </summary>
    public Pool pool;

    /// <summary>
    /// The area detection that goes with the effect (explosions, fires).
    /// </summary>
    public TriggersAreaDetection detection;

    /// <summary>
    /// True when the effect is started as an aura, through StartAura.
    /// </summary>
    public bool isAuraComponent;

    public event Action<SimpleFx> onLoopEnded;
    public event Action<SimpleFx> onInstancePooled;

    private bool _flip;
    private bool _defaultState;
    private bool _fadingOn;

    public bool Flip
    {
        set
        {
            _flip = value;
        }
    }

    public bool DefaultState
    {
        set
        {
            _defaultState = value;
        }
    }

    public bool Fading_ON
    {
        set
        {
            _fadingOn = value;
        }
    }

    public void Init(float duration, Action<GameObject> onEnd)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Plays for duration seconds; each handler is called with the effect and its two arguments,
    /// the first when the duration ends, the second when a loop ends.
    /// </summary>
    public void Init(float duration, Action<SimpleFx, object, object> durationEndedHandler, object durationEndedArg1, object durationEndedArg2,
        Action<SimpleFx, object, object> loopEndedHandler, object loopEndedArg1, object loopEndedArg2, Action<GameObject> onEnd)
    {
        throw new NotImplementedException();
    }

    public void Init(object userData, Action<GameObject> onEnd, float detectionRadius)
    {
        throw new NotImplementedException();
    }

    public void Reset(bool restart)
    {
        throw new NotImplementedException();
    }

    public void StartAura(Vector3 position, bool loop)
    {
        throw new NotImplementedException();
    }

    #endregion

    /// <summary>
    /// Base of every element the effect drives; each kind implements play, stop, pause, resume and
    /// a per-frame update.
    /// </summary>
    [System.Serializable]
    private abstract class SimpleFxElement
    {
        [System.Serializable]
        enum ERequirementTooHighBehavior
        {
            NONE,
            DESTROY_COMPONENT,
            DESTROY_GAME_OBJECT,
            DESTROY_CHILDREN,
            DESTROY_CHILDREN_AND_COMPONENT
        };

        /// <summary>
        /// Together with the maximum below, bounds the configs for which the element is kept.
        /// </summary>
        [SerializeField]
        private Valbezo.ConfigList _minimumConfigRequirement; // inclusive

        [SerializeField]
        private Valbezo.ConfigList _maximumConfigRequirement; // exclusive

        [SerializeField]
        private ERequirementTooHighBehavior _notGoodBehavior;

        protected abstract bool IsGoodInternal(string sGameObjectName);

        public abstract void Play(Transform t, bool loop);
        public abstract void Stop();
        /// <summary>
        /// Returns whether the element is still playing; SimpleFx ORs these results into _playing.
        /// </summary>
        public abstract bool Update();
        public abstract void Pause();
        public abstract void Resume();
    }

    [System.Serializable]
    private partial class ParticleSystemInfo : SimpleFxElement
    {
        [SerializeField]
        private ParticleSystem _particleSytem;
        [SerializeField]
        private bool _inheritLooping;

        public override void Play(Transform t, bool loop)
        {
        }

        public override void Stop()
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public void Finish()
        {
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            throw new NotImplementedException();
        }

        public override bool Update()
        {
            return _particleSytem != null && _particleSytem.IsAlive();
        }
    }

    [System.Serializable]
    private partial class RandomAnimation : SimpleFxElement
    {
        [SerializeField]
        private Animation _animationObject;

        [SerializeField]
        private List<string> _randomAnimationToPlay;

        [SerializeField]
        private bool _inheritLooping;
        
        private string _chosenClip;

        private float _oldAnimationSpeed;

        public override void Play(Transform t, bool loop)
        {
        }

        public override void Stop()
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            throw new NotImplementedException();
        }

        public override bool Update()
        {
            return _animationObject != null && _chosenClip != null && _animationObject.IsPlaying(_chosenClip);
        }
    }

    [System.Serializable]
    private partial class RandomSound : SimpleFxElement
    {
        [SerializeField]
        private List<AudioClip> _randomSoundToPlay;

        [SerializeField]
        private bool _inheritLooping;

        [SerializeField]
        private bool _fadeOut;

        [SerializeField]
        private float _fadeOutTime;

        [SerializeField]
        private bool _fadeIn;

        /// <summary>
        /// Defaults to 0 when not set in the inspector.
        /// </summary>
        [SerializeField]
        private float _fadeInTime = 0.0f;

        private float _baseVolume;

        private float _inverseFadeOutTime;

        private bool _willFadeOut;

        private bool _fadingOut;

        private float _inverseFadeInTime;

        private bool _fadingIn;

        private float _timeAccu = 0.0f;

        private AudioSource _audioSource;

        private bool _paused = false;

        public override void Play(Transform t, bool loop)
        {
        }

        public override void Stop()
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A paused sound still counts as playing.
        /// </summary>
        public override bool Update()
        {
            return _audioSource != null && (_audioSource.isPlaying || _paused);
        }
    }

    [System.Serializable]
    private partial class CameraShakeInfo : SimpleFxElement
    {
        [SerializeField]
        private float _scale;

        [SerializeField]
        private float _frequency;

        [SerializeField]
        private float _duration;

        [SerializeField]
        private float _amortizement;

        [SerializeField]
        private float _startDuration;

        [SerializeField]
        private bool _inheritLooping;

        [SerializeField]
        private bool _fadeWithDistance;

        [SerializeField]
        private float _fadeDistance;

        private AmortizedRandomShake _shake;

        public override void Play(Transform t, bool loop)
        {
        }

        public override void Stop()
        {
        }

        public override void Pause()
        {

        }

        public override void Resume()
        {
            
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            throw new NotImplementedException();
        }

        public override bool Update()
        {
            return _shake != null && !_shake.IsFinished;
        }
    }

    [System.Serializable]
    private partial class StaticFxElement : SimpleFxElement
    {
        [SerializeField]
        private GameObject _go;

        public override void Play(Transform t, bool loop)
        {
        }

        public override void Stop()
        {
        }

        public override void Pause()
        {

        }

        public override void Resume()
        {

        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            throw new NotImplementedException();
        }

        public override bool Update()
        {
            return _go != null && _go.activeSelf;
        }
    }

    /// <summary>
    /// Paired with the subscription in Awake so a destroyed effect is not called on scene exit.
    /// </summary>
    void OnDestroy()
    {
        InGameScene.StartExitInGameSceneEvent -= OnSceneWillExit;
    }
    
	void Awake ()
    {
        // On scene exit the base handlers clear every start, stop and end callback.
        InGameScene.StartExitInGameSceneEvent += OnSceneWillExit;
        _registeredOnExitScene = true;
    }

    void Update()
    {
        if(!_registeredOnExitScene)
        {
            return;
        }

        // Reset before the loops so the effect counts as stopped unless some element returns true
        // this frame.
        _playing = false;

        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
            // Update is called before the OR so every element ticks even once _playing is already
            // true.
            _playing = _animationsAtStart[i].Update() || _playing;
        }

        for (int i = 0; i < _cameraShakeAtStart.Count; ++i)
        {
            _playing = _cameraShakeAtStart[i].Update() || _playing;
        }

        for (int i = 0; i < _particleSystemsAtStart.Count; ++i)
        {
            _playing = _particleSystemsAtStart[i].Update() || _playing;
        }

        for (int i = 0; i < _soundsAtStart.Count; ++i)
        {
            _playing = _soundsAtStart[i].Update() || _playing;
        }

        // Static elements take part only in this per-frame update; start, stop, pause and resume
        // skip them.
        for (int i = 0; i < _staticElementAtStart.Count; ++i)
        {
            _playing = _staticElementAtStart[i].Update() || _playing;
        }
    }

    /// <summary>
    /// Walks the same lists in the same order as StartFx.
    /// </summary>
    void OnPause()
    {
        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
            _animationsAtStart[i].Pause();
        }

        for (int i = 0; i < _cameraShakeAtStart.Count; ++i)
        {
            _cameraShakeAtStart[i].Pause();
        }

        for (int i = 0; i < _particleSystemsAtStart.Count; ++i)
        {
            _particleSystemsAtStart[i].Pause();
        }

        for (int i = 0; i < _soundsAtStart.Count; ++i)
        {
            _soundsAtStart[i].Pause();
        }
    }

    void OnResume()
    {
        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
            _animationsAtStart[i].Resume();
        }

        for (int i = 0; i < _cameraShakeAtStart.Count; ++i)
        {
            _cameraShakeAtStart[i].Resume();
        }

        for (int i = 0; i < _particleSystemsAtStart.Count; ++i)
        {
            _particleSystemsAtStart[i].Resume();
        }

        for (int i = 0; i < _soundsAtStart.Count; ++i)
        {
            _soundsAtStart[i].Resume();
        }
    }

    void OnStartExitScene()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _registeredOnExitScene = false;
    }

    /// <summary>
    /// Every element gets the effect's own loop flag; _playing is set at once, before the next
    /// Update recomputes it.
    /// </summary>
    public override void StartFx()
    {
        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
            _animationsAtStart[i].Play(transform, _loop);
        }

        for (int i = 0; i < _cameraShakeAtStart.Count; ++i)
        {
            _cameraShakeAtStart[i].Play(transform, _loop);
        }

        for (int i = 0; i < _particleSystemsAtStart.Count; ++i)
        {
            _particleSystemsAtStart[i].Play(transform, _loop);
        }

        for (int i = 0; i < _soundsAtStart.Count; ++i)
        {
            _soundsAtStart[i].Play(transform, _loop);
        }

        _playing = true;
    }

    /// <summary>
    /// The next Update recomputes _playing from the elements themselves.
    /// </summary>
    public override void StopFx()
    {
        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
            _animationsAtStart[i].Stop();
        }

        for (int i = 0; i < _cameraShakeAtStart.Count; ++i)
        {
            _cameraShakeAtStart[i].Stop();
        }

        for (int i = 0; i < _particleSystemsAtStart.Count; ++i)
        {
            _particleSystemsAtStart[i].Stop();
        }

        for (int i = 0; i < _soundsAtStart.Count; ++i)
        {
            _soundsAtStart[i].Stop();
        }

        _playing = false;
    }
}
