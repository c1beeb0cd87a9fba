/*
 * Holds one named clip with volume, pitch, looping and a hidden AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{    
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(0f, 3f)]
    public float pitch;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
