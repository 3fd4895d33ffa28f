/*
 * Keeps one AudioSource playing the chosen clip from bgms. PlayMusic and fadeOutToSilence first
 * record the wanted index and stop any running fade. They then either swap the clip at once or
 * start FadeToClipCR, which lowers the current volume to zero, swaps the clip and raises it to
 * volume. fadeCR is the one handle all these methods share. setVolumeToZero stops it and mutes the
 * source but leaves the clip and index as they are, so PlayMusic for that same index brings the
 * volume back only with restartIfSameTrack.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one background track at a time from bgms, fading between tracks.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer instance;

    /// <summary>
    /// Named tracks; the value is the index into bgms.
    /// </summary>
    public enum BGM
    {
        Default = 0,
        Menu = 1,
        Dancing = 8,
        PianoMusic = 23
    }

    public AudioSource audioSource;
    public AudioClip[] bgms = new AudioClip[0];
    [Tooltip("Track played by PlayDefaultMusicTrack.")]
    public int defaultBGMindex = 0;
    public float volume = 1f;
    public float fadeDuration = 1f;

    /// <summary>
    /// -1 stands for no track. fadeOutToSilence sets it so that any later PlayMusic, even of the
    /// track that was playing, switches again.
    /// </summary>
    private int currentBGMindex = -1;
    private Coroutine fadeCR;

    public bool isPlayingDefaultBGM => currentBGMindex == defaultBGMindex;

    private void Awake()
    {
        instance = this;
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }

    public int getCurrentBGMindex()
    {
        return currentBGMindex;
    }

    public void PlayDefaultMusicTrack(bool fadeInFadeOut = true)
    {
        PlayMusic(defaultBGMindex, fadeInFadeOut);
    }

    /// <summary>
    /// Switches to the track at bgmIndex. Asking for the track already playing does nothing unless
    /// restartIfSameTrack is set.
    /// </summary>
    public void PlayMusic(int bgmIndex, bool fadeInFadeOut = true, bool instant = false, bool restartIfSameTrack = false)
    {
        if (bgmIndex == currentBGMindex && !restartIfSameTrack)
        {
            return;
        }
        currentBGMindex = bgmIndex;
        // An index outside bgms gives a null clip, which SetClip plays as silence while
        // currentBGMindex still keeps that index.
        AudioClip clip = bgmIndex >= 0 && bgmIndex < bgms.Length ? bgms[bgmIndex] : null;

        // Stopping the running fade first keeps fadeCR the only coroutine that changes the volume.
        if (fadeCR != null)
        {
            StopCoroutine(fadeCR);
            fadeCR = null;
        }

        // An inactive object cannot start coroutines, so in that case the swap happens at once, as
        // it does for instant or no-fade requests.
        if (instant || !fadeInFadeOut || !gameObject.activeInHierarchy)
        {
            SetClip(clip);
            audioSource.volume = volume;
        }
        else
        {
            fadeCR = StartCoroutine(FadeToClipCR(clip));
        }
    }

    public void fadeOutToSilence()
    {
        currentBGMindex = -1;
        if (fadeCR != null)
        {
            StopCoroutine(fadeCR);
            fadeCR = null;
        }
        if (gameObject.activeInHierarchy)
        {
            fadeCR = StartCoroutine(FadeToClipCR(null));
        }
        else
        {
            SetClip(null);
        }
    }

    public void setVolumeToZero()
    {
        if (fadeCR != null)
        {
            StopCoroutine(fadeCR);
            fadeCR = null;
        }
        audioSource.volume = 0f;
    }

    private void SetClip(AudioClip clip)
    {
        // The source is stopped before the swap so the old clip never keeps sounding; a null clip
        // leaves it stopped.
        audioSource.Stop();
        audioSource.clip = clip;
        if (clip != null)
        {
            audioSource.Play();
        }
    }

    private IEnumerator FadeToClipCR(AudioClip clip)
    {
        // Starting from the current volume lets an interrupted fade carry on from its level
        // instead of jumping back to full.
        float startVolume = audioSource.volume;
        float t = 0f;
        while (t < fadeDuration)
        {
            // Unscaled time keeps fades running while the time scale is 0.
            t += Time.unscaledDeltaTime;
            audioSource.volume = Mathf.Lerp(startVolume, 0f, t / fadeDuration);
            yield return null;
        }
        SetClip(clip);
        if (clip == null)
        {
            // For silence there is no fade-in; the source is left stopped.
            fadeCR = null;
            yield break;
        }
        t = 0f;
        while (t < fadeDuration)
        {
            t += Time.unscaledDeltaTime;
            audioSource.volume = Mathf.Lerp(0f, volume, t / fadeDuration);
            yield return null;
        }
        // This is needed when fadeDuration is 0 or less: both loops are skipped and this line
        // alone restores the volume.
        audioSource.volume = volume;
        fadeCR = null;
    }
}
