// Stand-in for the MasterAudio plug-in (DarkTonic.MasterAudio): sounds are asked for by name, nothing is heard.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public bool SoundPlayed;
    }

    public class MasterAudio : MonoBehaviour
    {
        public static float MasterVolumeLevel = 1f;
        public static float PlaylistMasterVolume = 1f;

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f)
        {
            return new PlaySoundResult { SoundPlayed = MasterVolumeLevel > 0f };
        }

        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f)
        {
            return PlaySound(sType, volumePercentage).SoundPlayed;
        }
    }
}
