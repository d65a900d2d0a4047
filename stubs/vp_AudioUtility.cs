// Stand-in for the third-party vp_AudioUtility: the member that the scripts call.
using System.Collections.Generic;
using UnityEngine;

public static class vp_AudioUtility
{
    public static void PlayRandomSound(AudioSource audioSource, List<AudioClip> sounds)
    {
        if (audioSource == null || sounds == null || sounds.Count == 0)
            return;
        audioSource.clip = sounds[Random.Range(0, sounds.Count)];
        audioSource.Play();
    }
}
