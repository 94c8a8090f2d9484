/*
 * Plays sound effects on pooled AudioSource children under one shared sound volume. Awake
 * registers the instance with InGameScene, builds a clip lookup from the serialized list and gives
 * the pool a dispose rule; Start then applies the saved volume. PlaySound scales each clip by its
 * configured modifier, and every LateUpdate RetrieveAllSources deactivates child sources that have
 * stopped and clears their clip. The static SetVolume finds the manager by tag, rescales the
 * sources that are playing, visits notification objects and broadcasts the new value.
 */
using System;
using System.Collections.Generic;
using Valbezo;
using UnityEngine;
using Object = UnityEngine.Object;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private Pool audioSourcePool;

    [SerializeField] private List<AudioConfiguration> _audioConfig;
    private Dictionary<AudioClip, AudioParam> _audioConfigDic;

    private float _soundVolume;


    /// <summary>
    /// Static and set in Awake, so OnDestroy dismisses the accessor of the most recently awoken
    /// manager.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor =
        null;
    #region Unity
    private void OnDestroy()
    {
        _accessor.DismissAccessor();
        if (audioSourcePool != null)
        {
            audioSourcePool.Destroy();
            audioSourcePool = null;
        }
    }

    private void Awake()
    {
        _accessor = new InGameScene.InGameSceneAccessor();
        InGameScene.Instance.AudioManagerInstance = this;

        _audioConfigDic = new Dictionary<AudioClip, AudioParam>();
        foreach (AudioConfiguration ac in _audioConfig)
        {
            // Dictionary.Add throws when two entries name the same clip.
            _audioConfigDic.Add(ac.audioClip, ac.audioParam);
        }

        // A dispose condition already set on the pool is kept.
        if (audioSourcePool.disposeCondition == null)
        {
            audioSourcePool.disposeCondition = DisposeAudioSource;
        }
    }

    private void Start()
    {
        SetVolumeInternal(ValbezoGame._Settings.GetVolume(OptionsScreenEvents.kSoundVolumeKey));
    }

    /// <summary>
    /// Pool dispose rule: a source still playing stays active, and any other object is deactivated.
    /// </summary>
    private void DisposeAudioSource(GameObject go)
    {
        var source = go.GetComponent<AudioSource>();
        if (source && source.isPlaying)
        {
            return;
        }
        go.SetActive(false);
    }

    private void LateUpdate()
    {
        RetrieveAllSources();
    }

    public void RetrieveAllSources()
    {
        var lsSources =
            GetComponentsInChildren<AudioSource>();
        if (lsSources.Length > 0)
        {
            for (int i = 0;
                i < lsSources.Length;
                ++i)
            {
                // A source with no clip is skipped, so one already cleared below is left alone on
                // later frames.
                if (lsSources[
                        i].clip &&
                    !lsSources[
                        i].isPlaying)
                {
                    lsSources[i]
                        .gameObject.SetActive(
                            false);
                    lsSources[i].clip
                        = null;
                }
            }
        }
    }

    public static void SetVolume(float newVolume)
    {
        // FindGameObjectWithTag gives null when no object has the tag, so this line throws then.
        var audioManager = GameObject.FindGameObjectWithTag(Tags.AudioSources).GetComponent<AudioManager>();
        audioManager.SetVolumeInternal(newVolume);

        NotificationsManager.UpdateNotifications(EPopNotification.SOUND_VALUE_CHANGED, newVolume);
    }

    #endregion

    #region AudiManager

    /// <summary>
    /// Plays the clip at the object's place on a pooled source, at the sound volume times the
    /// clip's volumeModifier; LateUpdate takes the source back once it has finished.
    /// </summary>
    public AudioSource PlaySound(AudioClip clip, Transform t, bool loop)
    {
        // The position is copied once, so the sound does not follow t afterwards.
        AudioSource source = audioSourcePool.ObjectFromPool().GetComponent<AudioSource>();
        source.transform.position = t.position;
        source.clip = clip;
        source.loop = loop;
        source.volume = ClipVolume(clip);
        source.Play();
        return source;
    }

    private float ClipVolume(AudioClip clip)
    {
        AudioParam param;
        // With a sound volume of 0.8 and a modifier of 0.5 the clip plays at 0.4; a clip absent
        // from the config plays at 0.8.
        return _audioConfigDic.TryGetValue(clip, out param) ? _soundVolume * param.volumeModifier : _soundVolume;
    }

    private void SetVolumeInternal(float newVolume)
    {
        _soundVolume = newVolume;
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
        {
            // Only sources playing now are rescaled; stopped ones get the new volume when
            // PlaySound uses them again.
            if (source.isPlaying)
                source.volume = ClipVolume(source.clip);
        }

        // The volume is applied through NotificationsManager.Visit to the AudioSource of each object the
        // visit reaches.
        NotificationsManager.Visit(RefreshVolume);
    }

    /// <summary>
    /// Sets the plain sound volume, with no clip modifier, on a visited object's AudioSource;
    /// objects without one are left alone.
    /// </summary>
    private void RefreshVolume(GameObject go)
    {
        AudioSource source = go.GetComponent<AudioSource>();

        if (source != null)
            source.volume = _soundVolume;
    }

    #endregion
}
