/*
 * Serializable sound settings for the inspector; GetAudioClip returns clip as it is, which is null
 * when unassigned.
 */
using UnityEngine;

/// <summary>
/// 音效属性：声音片段、是否循环、音量、3D距离和优先级（高优先级可以抢占低优先级的声道）
/// </summary>
[System.Serializable]
public class UDataSoundProp
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    public float minDistance = 1f;
    public float maxDistance = 500f;
    public int priority;

    public AudioClip GetAudioClip()
    {
        return clip;
    }
}
