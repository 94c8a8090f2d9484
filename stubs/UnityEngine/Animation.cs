// Stand-in for the Unity engine: animation and audio as plain state (the playing clip, its time and length).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }

    public class AnimationState
    {
        readonly Animation _owner;
        float _time, _stamp;
        float _speed = 1f;
        internal bool _playing;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            _owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        void Sync()
        {
            if (_playing && _owner.enabled) _time += (Time.time - _stamp) * _speed;
            _stamp = Time.time;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public bool enabled { get { return _playing; } set { Sync(); _playing = value; } }
        public float length { get { return clip.length; } }
        public float speed { get { return _speed; } set { Sync(); _speed = value; } }
        public float time { get { Sync(); return _time; } set { Sync(); _time = value; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        internal bool Finished
        {
            get
            {
                WrapMode mode = wrapMode == WrapMode.Default ? _owner.wrapMode : wrapMode;
                return mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && (time >= length || time < 0f);
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] List<AnimationState> _states;

        List<AnimationState> States
        {
            get
            {
                if (_states == null)
                {
                    _states = new List<AnimationState>();
                    if (clip != null && !clips.Contains(clip)) clips.Add(clip);
                    foreach (AnimationClip c in clips) _states.Add(new AnimationState(this, c, c.name));
                }
                return _states;
            }
        }

        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }
        public int GetClipCount() { return States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public void AddClip(AnimationClip c, string newName)
        {
            clips.Add(c);
            States.Add(new AnimationState(this, c, newName));
        }
        public void RemoveClip(string name) { States.RemoveAll(s => s.name == name); }

        public bool isPlaying { get { return States.Exists(s => s.enabled && !s.Finished); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled && !s.Finished; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The play mode is ignored and every state is stopped, not only those on the same layer as
        /// with Unity's StopSameLayer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            Stop();
            state.time = 0f;
            state.enabled = true;
            return true;
        }
        /// <summary>
        /// All three CrossFade overloads cut straight to the clip through Play, while Unity fades
        /// it in over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        /// <summary>
        /// Starts the clip now, while Unity waits for the current clip to end and returns a new
        /// queued state.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation); }
        /// <summary>
        /// Stops the other states through Play, while Unity blends this clip in and leaves them
        /// running.
        /// </summary>
        public void Blend(string animation) { Play(animation); }
        /// <summary>
        /// Only disables the states and keeps their time, while Unity also rewinds a stopped
        /// animation to the start.
        /// </summary>
        public void Stop() { States.ForEach(s => s.enabled = false); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
        public void Rewind() { States.ForEach(s => s.time = 0f); }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public float speed = 1f;
        T Get<T>(string name) { object v; return _parameters.TryGetValue(name, out v) ? (T)v : default(T); }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetTrigger(string name) { _parameters[name] = true; }
        public void ResetTrigger(string name) { _parameters.Remove(name); }
        public void Play(string stateName) { _parameters["__state"] = stateName; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
        public int channels = 1;
        public int samples { get { return (int)(length * frequency); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        [NonSerialized] float _startTime = float.NegativeInfinity;
        [NonSerialized] float _length;
        public bool isPlaying { get { return Time.time - _startTime < _length || loop && !float.IsNegativeInfinity(_startTime) && _length > 0f; } }
        public float time { get { return isPlaying ? Time.time - _startTime : 0f; } }
        public void Play() { PlayClip(clip); }
        /// <summary>
        /// The delay is ignored and the clip starts at once.
        /// </summary>
        public void Play(ulong delay) { PlayClip(clip); }
        public void PlayOneShot(AudioClip c) { PlayClip(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayClip(c); }
        void PlayClip(AudioClip c)
        {
            _startTime = Time.time;
            _length = c != null ? c.length / Math.Max(Math.Abs(pitch), 0.01f) : 0f;
        }
        public void Stop() { _startTime = float.NegativeInfinity; }
        /// <summary>
        /// Pause stops the clip here, and UnPause restarts it from zero, unlike Unity, which
        /// resumes from the paused time.
        /// </summary>
        public void Pause() { Stop(); }
        public void UnPause() { PlayClip(clip); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
