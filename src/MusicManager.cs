/*
 * Plays its clip list in a loop on this object's AudioSource. Awake registers the instance with
 * InGameScene, checks the music volume and starts the first clip. Update moves to the next clip
 * whenever the source is not playing. The static SetVolume finds the manager by tag, sets the
 * volume and broadcasts it.
 */
using Valbezo;
using UnityEngine;


public class MusicManager : MonoBehaviour
{
    public AudioClip[] audioFiles;
    private int songPlaying;

    /// <summary>
    /// Static and set in Awake; OnDestroy dismisses the latest manager's accessor.
    /// </summary>
    private static InGameScene.InGameSceneAccessor _accessor =
        null;
    #region Unity
    private void OnDestroy()
    {
        _accessor.DismissAccessor();
    }

    private void Awake()
    {
        _accessor = new InGameScene.InGameSceneAccessor();
        InGameScene.Instance.MusicManagerInstance = this;

        ValbezoGame.CheckMusicVolume();
        // An empty clip list makes the first clip lookup throw.
        PlaySong();
    }

    /// <summary>
    /// When a song ends the next one starts, back to the first after the last.
    /// </summary>
    private void Update()
    {
        if (!audio.isPlaying)
        {
            // Any stop, not only the end of a clip, starts the next one. With three clips, index 2
            // goes back to 0.
            songPlaying = (songPlaying + 1) % audioFiles.Length;
            PlaySong();
        }
    }

    private void PlaySong()
    {
        audio.clip = audioFiles[songPlaying];
        audio.Play();
    }

    public static void SetVolume(float newVolume)
    {

        // With no object carrying the tag, FindGameObjectWithTag gives null and the call throws.
        MusicManager musicManager = GameObject.FindGameObjectWithTag(Tags.AudioMusic).GetComponent<MusicManager>();
        musicManager.SetVolumeInternal(newVolume);

        NotificationsManager.UpdateNotifications(EPopNotification.MUSIC_VALUE_CHANGED, newVolume);
    }

    #endregion

    #region MusicManager

    private void SetVolumeInternal(float newVolume)
    {
        if (audio != null)
            audio.volume = newVolume;
    }

    #endregion
}
