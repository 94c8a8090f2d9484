/*
 * Composite effect built from serialized lists of particle systems, random animations, random
 * sounds, camera shakes and static objects. Awake removes the elements IsGood rejects. StartFx
 * plays the animations, shakes, particles and sounds. Update polls all five lists each frame and
 * counts the effect as playing while any element reports itself alive. When nothing is alive after
 * a start, the loop handlers run unless the effect was stopped, and the end is raised through the
 * base class. An optional duration calls StopFx when it runs out, and scene pause and resume reach
 * the elements.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class SimpleFx : AbstractStoppableFx {
    /// <summary>
    /// Passed to each element's Play; particles, animations and sounds that inherit it keep
    /// reporting alive while they loop.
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
    /// Recomputed every frame in Update from the states of the elements.
    /// </summary>
    private bool _playing = false;

    /// <summary>
    /// True from Awake until the scene starts exiting; Update does nothing once it is false.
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

    /// <summary>
    /// onLoopEnded is raised in Update, after the loop handler.
    /// </summary>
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

    /// <summary>
    /// Plays with a duration and an end handler, but with no duration or loop handler.
    /// </summary>
    public void Init(float duration, Action<GameObject> onEnd)
    {
        Init(duration, null, null, null, null, null, null, onEnd);
    }

    /// <summary>
    /// Seconds left before the effect stops by itself; 0 or less means no limit.
    /// </summary>
    private float _durationLeft;
    /// <summary>
    /// Each handler receives the effect and its two stored arguments.
    /// </summary>
    private Action<SimpleFx, object, object> _durationEndedHandler, _loopEndedHandler;
    private object _durationEndedArg1, _durationEndedArg2, _loopEndedArg1, _loopEndedArg2;

    /// <summary>
    /// Set by StartFx, cleared once the end is raised; _stopping tells a stop from the end of one loop.
    /// </summary>
    private bool _started;
    private bool _stopping;

    /// <summary>
    /// Plays for duration seconds; each handler is called with the effect and its two arguments,
    /// the first when the duration ends, the second when a loop ends.
    /// </summary>
    public void Init(float duration, Action<SimpleFx, object, object> durationEndedHandler, object durationEndedArg1, object durationEndedArg2,
        Action<SimpleFx, object, object> loopEndedHandler, object loopEndedArg1, object loopEndedArg2, Action<GameObject> onEnd)
    {
        _durationLeft = duration;
        _durationEndedHandler = durationEndedHandler;
        _durationEndedArg1 = durationEndedArg1;
        _durationEndedArg2 = durationEndedArg2;
        _loopEndedHandler = loopEndedHandler;
        _loopEndedArg1 = loopEndedArg1;
        _loopEndedArg2 = loopEndedArg2;
        // The base StartFx stores onEnd, which is called with this object when the end is raised.
        StartFx(onEnd);
    }

    /// <summary>
    /// Sizes the detection to the radius, then plays.
    /// </summary>
    public void Init(object userData, Action<GameObject> onEnd, float detectionRadius)
    {
        // The scale is uniform: radius 3 gives (3, 3, 3). A duration of 0 means the effect ends
        // only when its elements are done.
        detection.transform.localScale = new Vector3(detectionRadius, detectionRadius, detectionRadius);
        Init(0f, onEnd);
    }

    /// <summary>
    /// Stops every element at once, without raising the end; restart plays them again.
    /// </summary>
    public void Reset(bool restart)
    {
        // Clearing _started before StopFx keeps Update from raising the end for this stop; a
        // restart sets it again.
        _started = false;
        StopFx();
        if (restart)
        {
            StartFx();
        }
    }

    /// <summary>
    /// The loop flag stays set for later starts as well.
    /// </summary>
    public void StartAura(Vector3 position, bool loop)
    {
        transform.position = position;
        _loop = loop;
        StartFx();
    }

    #endregion

    /// <summary>
    /// Base of the five element kinds. A graphic-config range decides whether the element is kept.
    /// The effect drives every kind through Play, Stop, Pause, Resume and Update, where Update
    /// returns whether the element is still alive.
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

        [SerializeField]
        private Valbezo.ConfigList _minimumConfigRequirement; // inclusive

        [SerializeField]
        private Valbezo.ConfigList _maximumConfigRequirement; // exclusive

        [SerializeField]
        private ERequirementTooHighBehavior _notGoodBehavior;

        protected abstract bool IsGoodInternal(string sGameObjectName);

        /// <summary>
        /// Whether the graphic config in use is within the element's bounds and the element has what it
        /// drives; an element that is not good is left out of the effect.
        /// </summary>
        public bool IsGood(string sGameObjectName)
        {
            // Example: with the minimum at one config and the maximum at a higher one, configs
            // from the minimum up to just below the maximum pass.
            Valbezo.ConfigList config = Valbezo.PlatformBridge.Instance.GraphConfigUsed;
            // A maximum left at or under the minimum sets no upper bound
            if (config < _minimumConfigRequirement || (config >= _maximumConfigRequirement && _maximumConfigRequirement > _minimumConfigRequirement))
            {
                // Only elements that drive an object have a target; for the others the chosen
                // behaviour is ignored and the element is simply dropped.
                Component target = RequirementTarget;
                if (target != null && _notGoodBehavior != ERequirementTooHighBehavior.NONE)
                {
                    if (_notGoodBehavior == ERequirementTooHighBehavior.DESTROY_GAME_OBJECT)
                    {
                        UnityEngine.Object.Destroy(target.gameObject);
                    }
                    if (_notGoodBehavior == ERequirementTooHighBehavior.DESTROY_CHILDREN || _notGoodBehavior == ERequirementTooHighBehavior.DESTROY_CHILDREN_AND_COMPONENT)
                    {
                        // Destroy takes effect at the end of the frame, so the children can be
                        // walked while their objects are being destroyed.
                        foreach (Transform child in target.transform)
                        {
                            UnityEngine.Object.Destroy(child.gameObject);
                        }
                    }
                    if (_notGoodBehavior == ERequirementTooHighBehavior.DESTROY_COMPONENT || _notGoodBehavior == ERequirementTooHighBehavior.DESTROY_CHILDREN_AND_COMPONENT)
                    {
                        UnityEngine.Object.Destroy(target);
                    }
                }
                return false;
            }
            // Within bounds, the element kind decides, mostly by checking that it has what it
            // drives.
            return IsGoodInternal(sGameObjectName);
        }

        /// <summary>
        /// What the behaviour for a config out of bounds acts on; null when the element drives no object.
        /// </summary>
        protected virtual Component RequirementTarget
        {
            get { return null; }
        }

        public abstract void Play(Transform t, bool loop);
        public abstract void Stop();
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

        /// <summary>
        /// The loop flag is set only when the element inherits looping; otherwise the system's own
        /// setting stands.
        /// </summary>
        public override void Play(Transform t, bool loop)
        {
            if (_inheritLooping)
            {
                _particleSytem.loop = loop;
            }
            _particleSytem.Play();
        }

        public override void Stop()
        {
            _particleSytem.Stop();
        }

        public override void Pause()
        {
            _particleSytem.Pause();
        }

        /// <summary>
        /// Play on a paused system carries on from where it was paused.
        /// </summary>
        public override void Resume()
        {
            _particleSytem.Play();
        }

        public void Finish()
        {
            _particleSytem.enableEmission = false;
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            return _particleSytem != null;
        }

        protected override Component RequirementTarget
        {
            get { return _particleSytem; }
        }

        /// <summary>
        /// IsAlive stays true while emitted particles live on after Stop, so a stopped system keeps
        /// the effect playing until its last particle is gone.
        /// </summary>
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
            // Random.Range with ints excludes the upper bound, so any clip in the list can be
            // picked; an empty list is dropped earlier by IsGoodInternal.
            _chosenClip = _randomAnimationToPlay[UnityEngine.Random.Range(0, _randomAnimationToPlay.Count)];
            // Loops only when the effect loops and the element inherits looping; otherwise the
            // clip plays once.
            _animationObject.wrapMode = (loop && _inheritLooping) ? WrapMode.Loop : WrapMode.Once;
            _animationObject.Play(_chosenClip);
        }

        public override void Stop()
        {
            _animationObject.Stop();
        }

        public override void Pause()
        {
            // Freezes the chosen clip by setting its speed to zero; the old speed is kept for
            // Resume.
            _oldAnimationSpeed = _animationObject[_chosenClip].speed;
            _animationObject[_chosenClip].speed = 0f;
        }

        public override void Resume()
        {
            _animationObject[_chosenClip].speed = _oldAnimationSpeed;
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            return _animationObject != null && _randomAnimationToPlay.Count > 0;
        }

        protected override Component RequirementTarget
        {
            get { return _animationObject; }
        }

        public override bool Update()
        {
            // Alive while the chosen clip plays; false before the first Play.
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
            // The source is looked up or added on the first Play only, and its starting volume is
            // kept as the level the fades work from.
            if (_audioSource == null)
            {
                _audioSource = t.GetComponent<AudioSource>();
                if (_audioSource == null)
                {
                    _audioSource = t.gameObject.AddComponent<AudioSource>();
                }
                _baseVolume = _audioSource.volume;
            }
            _audioSource.clip = _randomSoundToPlay[UnityEngine.Random.Range(0, _randomSoundToPlay.Count)];
            _audioSource.loop = loop && _inheritLooping;
            _fadingOut = false;
            // A fade-in needs both the flag and a positive time; the sound then starts at volume
            // 0.
            _fadingIn = _fadeIn && _fadeInTime > 0f;
            _inverseFadeInTime = _fadingIn ? 1f / _fadeInTime : 0f;
            _timeAccu = 0f;
            _audioSource.volume = _fadingIn ? 0f : _baseVolume;
            _audioSource.Play();
        }

        /// <summary>
        /// With a fade-out the sound keeps playing and Update lowers it; without one it stops at
        /// once.
        /// </summary>
        public override void Stop()
        {
            if (_fadeOut && _fadeOutTime > 0f)
            {
                _fadingIn = false;
                _fadingOut = true;
                _inverseFadeOutTime = 1f / _fadeOutTime;
                _timeAccu = 0f;
            }
            else
            {
                _audioSource.Stop();
            }
        }

        public override void Pause()
        {
            _paused = true;
            _audioSource.Pause();
        }

        public override void Resume()
        {
            _paused = false;
            _audioSource.UnPause();
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            return _randomSoundToPlay != null && _randomSoundToPlay.Count > 0;
        }

        /// <summary>
        /// A paused sound still counts as playing; fades move the volume.
        /// </summary>
        public override bool Update()
        {
            if (_audioSource != null && !_paused && (_fadingIn || _fadingOut))
            {
                _timeAccu += Time.deltaTime;
                // Example: a fade-in time of 0.5 gives an inverse of 2; after 0.25 s the ratio is
                // 0.5 and the volume is half the base. A fade-out uses 1 − ratio.
                float ratio = Mathf.Clamp01(_timeAccu * (_fadingIn ? _inverseFadeInTime : _inverseFadeOutTime));
                _audioSource.volume = _baseVolume * (_fadingIn ? ratio : 1f - ratio);
                // A completed fade-out stops the source, so it no longer counts as playing.
                if (ratio >= 1f && _fadingOut)
                {
                    _audioSource.Stop();
                }
                // Each fade ends once its ratio reaches 1.
                _fadingIn = _fadingIn && ratio < 1f;
                _fadingOut = _fadingOut && ratio < 1f;
            }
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
            // Passing 0 turns distance fading off.
            float fadeDistance = _fadeWithDistance ? _fadeDistance : 0f;
            // The local shake is kept to stop the element and to tell when it has finished; the
            // camera controller is given a shake with the same parameters.
            _shake = new AmortizedRandomShake(_scale, _frequency, _duration, _amortizement, _startDuration, fadeDistance, t, loop && _inheritLooping);
            CameraController.Instance.AddAmortizedRandomShake(_scale, _frequency, _duration, _amortizement, _startDuration, fadeDistance, t);
        }

        public override void Stop()
        {
            _shake.StopFx();
        }

        /// <summary>
        /// Pause and Resume do nothing for shakes.
        /// </summary>
        public override void Pause()
        {

        }

        public override void Resume()
        {
            
        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            // Needs nothing, so it is kept whenever the config is within bounds.
            return true;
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

        /// <summary>
        /// Plays by activating the object and stops by deactivating it; Update counts it alive
        /// while it is active.
        /// </summary>
        public override void Play(Transform t, bool loop)
        {
            _go.SetActive(true);
        }

        public override void Stop()
        {
            _go.SetActive(false);
        }

        public override void Pause()
        {

        }

        public override void Resume()
        {

        }

        protected override bool IsGoodInternal(string sGameObjectName)
        {
            return _go != null;
        }

        protected override Component RequirementTarget
        {
            // The target is the object's transform, so DESTROY_GAME_OBJECT removes the object and
            // DESTROY_CHILDREN removes its children.
            get { return _go != null ? _go.transform : null; }
        }

        public override bool Update()
        {
            return _go != null && _go.activeSelf;
        }
    }

    /// <summary>
    /// Removes every scene handler Awake added; removing one that was already removed does nothing.
    /// </summary>
    void OnDestroy()
    {
        InGameScene.StartExitInGameSceneEvent -= OnSceneWillExit;
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        InGameScene.PauseEvent -= OnPause;
        InGameScene.ResumeEvent -= OnResume;
    }
    
	void Awake ()
    {
        // The base OnSceneWillExit clears the end handlers, and OnStartExitScene stops Update.
        InGameScene.StartExitInGameSceneEvent += OnSceneWillExit;
        InGameScene.StartExitInGameSceneEvent += OnStartExitScene;
        InGameScene.PauseEvent += OnPause;
        InGameScene.ResumeEvent += OnResume;
        _registeredOnExitScene = true;

        // Rejected elements are removed once, for the life of the effect, and may already have
        // destroyed their target.
        _particleSystemsAtStart.RemoveAll(e => !e.IsGood(name));
        _animationsAtStart.RemoveAll(e => !e.IsGood(name));
        _soundsAtStart.RemoveAll(e => !e.IsGood(name));
        _cameraShakeAtStart.RemoveAll(e => !e.IsGood(name));
        _staticElementAtStart.RemoveAll(e => !e.IsGood(name));
    }

    void Update()
    {
        if(!_registeredOnExitScene)
        {
            return;
        }

        // Each Update call comes first in its expression, so every element is polled even after
        // one is found alive; sound fades advance only through these calls.
        _playing = false;

        for (int i = 0; i < _animationsAtStart.Count; ++i)
        {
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

        for (int i = 0; i < _staticElementAtStart.Count; ++i)
        {
            _playing = _staticElementAtStart[i].Update() || _playing;
        }

        // Counts down only while started and not stopping. Example: a duration of 2 with 0.5 s
        // frames ends on the fourth frame; the handler runs, then StopFx.
        if (_started && _durationLeft > 0f && !_stopping)
        {
            _durationLeft -= Time.deltaTime;
            if (_durationLeft <= 0f)
            {
                if (_durationEndedHandler != null)
                {
                    _durationEndedHandler(this, _durationEndedArg1, _durationEndedArg2);
                }
                // After StopFx, elements that are still alive (a fading sound, dying particles)
                // delay the end, and the loop handlers are skipped because _stopping is set.
                StopFx();
            }
        }

        // Every element is done: one loop has ended, and unless a listener plays it again, the effect ends.
        if (_started && !_playing)
        {
            if (!_stopping)
            {
                if (_loopEndedHandler != null)
                {
                    _loopEndedHandler(this, _loopEndedArg1, _loopEndedArg2);
                }
                if (onLoopEnded != null)
                {
                    onLoopEnded(this);
                }
            }
            // Checked again because a loop handler may call StartFx, which sets _playing; the
            // effect then plays on instead of ending.
            if (!_playing)
            {
                // Cleared before the end is raised so the end comes once per start; a handler that
                // restarts the effect sets it again.
                _started = false;
                OnEndFxEvent();
            }
        }
    }

    /// <summary>
    /// Pauses the animations, shakes, particles and sounds in turn; static objects get no pause.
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

    /// <summary>
    /// Unhooks itself and turns off polling, so no end is raised while the scene exits.
    /// </summary>
    void OnStartExitScene()
    {
        InGameScene.StartExitInGameSceneEvent -= OnStartExitScene;
        _registeredOnExitScene = false;
    }

    /// <summary>
    /// Plays each element of the four lists with the effect's transform and loop flag, then marks
    /// the effect as started and playing so that Update can tell when everything is done.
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
        _started = true;
        _stopping = false;
    }

    /// <summary>
    /// Stops each element of the four lists and marks the effect as stopping. The duration stops
    /// counting, and the end, raised once nothing is alive, skips the loop handlers.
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
        _stopping = true;
    }
}
