using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference this functions (such as <see cref="PlayAudioClip(int)"/>) from UnityEvents throughout the game.
/// Used to ensure the voices are only played when the language is english.
/// </summary>
public class DialogVoices : MonoBehaviour {
	public AudioSource audioSource;
	public AudioClip[] audioClips;
	public bool voicesEnabled = true;

	/// <summary>
	/// Silently does nothing when the language is not English, voices are off, the index is past
	/// the end, or the clip slot is empty. A negative index is not guarded and throws.
	/// </summary>
	public void PlayAudioClip(int dialogIndex) {
		if (!Game.IsEnglish || !voicesEnabled || dialogIndex >= this.audioClips.Length || this.audioClips[dialogIndex] == null) { 
			return;
		}
		// Stopping first makes a new line cut off any line still playing.
		audioSource.Stop();
		audioSource.clip = GetAudioClip(dialogIndex);
		audioSource.Play();
	}

	private AudioClip GetAudioClip(int dialogIndex) {
		return audioClips[dialogIndex];
	}
}
