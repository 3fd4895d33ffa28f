using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	/// <summary>
	/// The last AudioPlayer to wake becomes the shared one; calls made before any Awake throw.
	/// </summary>
	static AudioPlayer instance;

	AudioSource audioSource;

	public AudioClip[] audioClips;

	// Use this for initialization
	void Awake () {

		instance = this;

		audioSource = GetComponent<AudioSource>();
		
	}
	
	public static void PlaySound( int soundID ) {

		instance.PlaySoundNow( soundID );

	}

	public static void PlaySound( AudioClip clip ) {

		instance.PlaySoundNow( clip );

	}

	void PlaySoundNow( int soundID ) {

		// soundID indexes audioClips and must be within its range.
		PlaySoundNow( audioClips[soundID] );

	}

	void PlaySoundNow( AudioClip clip ) {

		audioSource.PlayOneShot( clip );

	}

}
