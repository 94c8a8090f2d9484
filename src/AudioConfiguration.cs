/*
 * Serializable data pairing an audio clip with a volume multiplier that defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class AudioParam
{
    public float volumeModifier = 1;
}

[System.Serializable]
public class AudioConfiguration
{
    public AudioClip audioClip;
    public AudioParam audioParam;
}
