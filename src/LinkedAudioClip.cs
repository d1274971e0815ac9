/*
 * Serializable pairing of a string id with an array of AudioClips.
 */
using UnityEngine;

[System.Serializable]
public struct LinkedAudioClip
{
    public string      Id;
    public AudioClip[] Clip;
}
