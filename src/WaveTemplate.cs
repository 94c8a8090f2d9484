/*
 * Serialized asset holding the settings a wave is built from.
 */
using UnityEngine;

public class WaveTemplate : ScriptableObject
{
    public float timeBetween;
    public int totalNumberOfUnits;
    public int numberOfCharInARank;
    public Character.ECharacterClass characterClass;
    
}
