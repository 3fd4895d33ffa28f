/*
 * Plays sounds through one AudioSource from static calls. Awake stores the instance that woke
 * last, and every static PlaySound overload forwards to it, so one must have woken before any
 * call. PlayOneShot lets sounds overlap.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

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

	public const string BuyClick = "BuyClick";
	public const string ShinyUpgradeClick = "ShinyUpgradeClick";

	/// <summary>
	/// Each enum overload plays the clip whose asset name equals the enum member's name.
	/// </summary>
	public static void PlaySound( SoundType sound ) { PlaySound( sound.ToString() ); }
	public static void PlaySound( SoundId sound ) { PlaySound( sound.ToString() ); }
	public static void PlaySound( Snd sound ) { PlaySound( sound.ToString() ); }
	public static void PlaySound( SfxType sound ) { PlaySound( sound.ToString() ); }
	public static void PlaySound( SFXType sound ) { PlaySound( sound.ToString() ); }

	/// <summary>
	/// Plays the clip of audioClips with that name; a name with no clip plays nothing.
	/// </summary>
	public static void PlaySound( string clipName ) {
		// Null entries are skipped and the first clip with a matching name wins.
		foreach ( AudioClip clip in instance.audioClips ) {
			if ( clip != null && clip.name == clipName ) {
				instance.PlaySoundNow( clip );
				return;
			}
		}
	}

	void PlaySoundNow( int soundID ) {

		// soundID indexes audioClips directly, so it must be a valid index or the lookup throws.
		PlaySoundNow( audioClips[soundID] );

	}

	void PlaySoundNow( AudioClip clip ) {

		audioSource.PlayOneShot( clip );

	}

}
