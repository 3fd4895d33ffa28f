using System;
using UnityEngine;

/// <summary>
/// Plays a clip when the player walks into the trigger, then tells its owner so it can choose the
/// next clip.
/// </summary>
public class OnTriggerEnterPlayAudio : MonoBehaviour
{
    public AudioClip audioClip;
    public Action onPlayedAudio;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player") || audioClip == null)
        {
            return;
        }
        AudioPlayer.PlaySound(audioClip);
        onPlayedAudio?.Invoke();
    }
}
