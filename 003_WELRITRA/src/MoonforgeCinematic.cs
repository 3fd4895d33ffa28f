/*
 * Runs two cinematics. The star sign sequence is a PlayableDirector timeline whose tracks named
 * "Cinemachine Track" and "Audio Track" are bound at Start to the main camera's CinemachineBrain
 * and the music player's audio source. The moonforge sequence is a coroutine that lights four
 * fires one second apart, each with a camera impulse. Both store the current music index in
 * originalMusic and play it again at the end. In the game scene, UpdateCanvasEnabled is called
 * after each change to the isPlaying flags. Fires start lit when the guard has already
 * disappeared.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Playables;

public class MoonforgeCinematic : MonoBehaviour
{
	public GameObject[] fires;

	public GameObject vcamRotator;

	public PlayableDirector starSignTimeline;

	private CinemachineImpulseSource cinemachineImpulseSource;

	private int originalMusic;

	public bool isPlayingStarSignCinematic { get; private set; }

	public bool isPlayingMoonforgeCinematic { get; private set; }

	private void Start()
	{
		foreach (GameObject gameObject in fires)
		{
			gameObject.SetActive(Game.current.hasMoonBunnyGuardDisappeared);
		}
		// Bindings are matched by exact track name; any other track stays unbound.
		using (IEnumerator<PlayableBinding> enumerator = starSignTimeline.playableAsset.outputs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				PlayableBinding current = enumerator.Current;
				if (current.streamName == "Cinemachine Track")
				{
					starSignTimeline.SetGenericBinding(current.sourceObject, Camera.main.GetComponent<CinemachineBrain>());
				}
				else if (current.streamName == "Audio Track")
				{
					starSignTimeline.SetGenericBinding(current.sourceObject, MusicPlayer.instance.audioSource);
				}
			}
		}
	}

	[Button]
	public void PlayStarSignCinematic()
	{
		// Starting means activating the timeline's GameObject; FadeToBlack and
		// OnFinishedStarSignCinematic end it, but this class never calls them itself.
		isPlayingStarSignCinematic = true;
		starSignTimeline.gameObject.SetActive(value: true);
		// Music is stopped before its index is saved, and OnFinishedStarSignCinematic uses that
		// index to play it again.
		MusicPlayer.instance.audioSource.Stop();
		originalMusic = MusicPlayer.instance.getCurrentBGMindex();
		if (Scenes.isGameScene)
		{
			Toolbox.instance.UpdateCanvasEnabled();
		}
	}

	public void FadeToBlack()
	{
		Singleton<FadeBlackscreen>.instance.FadeToBlack(2f);
	}

	public void OnFinishedStarSignCinematic()
	{
		isPlayingStarSignCinematic = false;
		starSignTimeline.gameObject.SetActive(value: false);
		MusicPlayer.instance.PlayMusic(originalMusic, instant: true);
		if (Scenes.isGameScene)
		{
			Toolbox.instance.UpdateCanvasEnabled();
		}
	}

	[Button]
	public void StartMoonforgeCinematic()
	{
		StartCoroutine(StartMoonforgeCinematicCR());
	}

	/// <summary>
	/// Timeline from the call: fade in and music 16 at 0 s, fires 0 to 3 at 2, 3, 4 and 5 s, fade
	/// to black at 6 s, flag cleared and rotator off at 8 s, original music at 13.5 s. fires needs
	/// at least four entries.
	/// </summary>
	private IEnumerator StartMoonforgeCinematicCR()
	{
		isPlayingMoonforgeCinematic = true;
		if (Scenes.isGameScene)
		{
			Toolbox.instance.UpdateCanvasEnabled();
		}
		Singleton<FadeBlackscreen>.instance.FadeOutFromBlack(1f);
		originalMusic = MusicPlayer.instance.getCurrentBGMindex();
		MusicPlayer.instance.PlayMusic(16, instant: true);
		// Resetting the rotation makes every run start the camera sweep from the same angle.
		vcamRotator.transform.localRotation = Quaternion.identity;
		vcamRotator.SetActive(value: true);
		// The impulse source comes from the main camera, which must carry a
		// CinemachineImpulseSource.
		cinemachineImpulseSource = Camera.main.GetComponent<CinemachineImpulseSource>();
		yield return new WaitForSeconds(2f);
		fires[0].SetActive(value: true);
		cinemachineImpulseSource.GenerateImpulse();
		yield return new WaitForSeconds(1f);
		fires[1].SetActive(value: true);
		cinemachineImpulseSource.GenerateImpulse();
		yield return new WaitForSeconds(1f);
		fires[2].SetActive(value: true);
		cinemachineImpulseSource.GenerateImpulse();
		yield return new WaitForSeconds(1f);
		fires[3].SetActive(value: true);
		cinemachineImpulseSource.GenerateImpulse();
		yield return new WaitForSeconds(1f);
		Singleton<FadeBlackscreen>.instance.FadeToBlack(2f);
		yield return new WaitForSeconds(2f);
		isPlayingMoonforgeCinematic = false;
		vcamRotator.SetActive(value: false);
		if (Scenes.isGameScene)
		{
			Toolbox.instance.UpdateCanvasEnabled();
		}
		// The screen is black by now; the original music returns 5.5 seconds later.
		yield return new WaitForSeconds(5.5f);
		MusicPlayer.instance.PlayMusic(originalMusic, instant: true);
	}
}
