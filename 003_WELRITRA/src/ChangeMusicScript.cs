/*
 * Switches background music through the scene's MusicPlayer, found on enable. Without a collider
 * it acts once on enable: musicIndex -1 fades out to silence, -2 or lower zeroes the volume, and
 * any other value plays that track. With a collider, the player entering saves the current track
 * index and starts musicIndex with a fade; leaving either plays the default track or restores the
 * saved one.
 */
using UnityEngine;

public class ChangeMusicScript : MonoBehaviour
{
    [Tooltip("Set to -1 to do nothing, set to -2 to set volume to 0. (will instantly silence if music is previously playing)")]
    public int musicIndex = -1;
    [Tooltip("Duration to fade out the previous music, and then fade in this one. Set to 0 for instant transition without fade in/out")]
    public bool fadeInFadeOut = true;
    [Tooltip("If true, will always set to default music instead of previous Music")]
    public bool onTriggerExitSetMusicZero;
    public bool onDisableSetMusicZero;
    public Collider col;
    MusicPlayer musicPlayer;
    int musicThatWasPlayingBeforeWeEntered;
    private void Reset()
    {
        col = GetComponent<Collider>();
    }

    void OnEnable()
    {
        if (!musicPlayer) musicPlayer = FindObjectOfType<MusicPlayer>();

        if (musicPlayer != null && col == null)
        {
			if(musicIndex == -1)
                musicPlayer.fadeOutToSilence();
            else if(musicIndex <= -2)
                musicPlayer.setVolumeToZero();
            else musicPlayer.PlayMusic(musicIndex, fadeInFadeOut);
		}
    }

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			musicThatWasPlayingBeforeWeEntered = musicPlayer.getCurrentBGMindex();
            // Entering always fades, ignoring fadeInFadeOut; on exit that flag is used only for
            // the default track.
            musicPlayer.PlayMusic(musicIndex, true);
        }
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if(onTriggerExitSetMusicZero)
                musicPlayer.PlayDefaultMusicTrack(fadeInFadeOut);
            else musicPlayer.PlayMusic(musicThatWasPlayingBeforeWeEntered, true);
        }
	}

    void OnDisable()
    {
        if (onDisableSetMusicZero)
        {
			musicPlayer.PlayMusic(0, true);
		}
    }

}
