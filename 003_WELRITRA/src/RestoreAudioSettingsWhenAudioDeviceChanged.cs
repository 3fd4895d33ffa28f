using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is to deal with a strange audio bug in WebGL where AudioSettings.GetConfiguration().SampleRate was at 40,000.
/// For some reason, AudioListener.volume seemed to be applying a lot more volume than it should at 0.
/// Maybe I did something wrong? IDK.
/// 
/// Would get sent here:
/// https://feedback.unity3d.com/suggestions/webgl-audio-bypassing-unitys-volume-settings
///
/// Just wanted to apply previous user settings volume if there is an audio device change.
/// </summary>
public class RestoreAudioSettingsWhenAudioDeviceChanged : MonoBehaviour
{
	public SettingsPanel settingsPanel;
	public MusicSFXSlider[] musicSfxSliders;

	void Reset()
	{
		settingsPanel = GetComponentInChildren<SettingsPanel>(true);
		musicSfxSliders = GetComponentsInChildren<MusicSFXSlider>(true);
	}

	void Awake()
	{
		if (settingsPanel == null)
		{
			settingsPanel = GetComponentInChildren<SettingsPanel>(true);
		}
		// An empty or missing slider list is filled from the settings panel, so the panel must
		// exist or this throws.
		if (musicSfxSliders == null || musicSfxSliders.Length == 0)
		{
			musicSfxSliders = settingsPanel.GetComponentsInChildren<MusicSFXSlider>(true);
		}
		// Subscribed in Awake and never removed, so the handler stays registered after this object
		// is destroyed.
		AudioSettings.OnAudioConfigurationChanged += OnAudioConfigChanged;
	}

	private void OnAudioConfigChanged(bool deviceWasChanged)
	{
		Debug.Log("Audio device changed: " + deviceWasChanged);
		// Runs on every audio configuration change, not only on device changes, and reapplies each
		// saved slider volume.
		ApplyUserVolumeSettings();
	}

	private void ApplyUserVolumeSettings()
	{
		foreach (var slider in musicSfxSliders)
		{
            slider.ReapplyChanges();
		}
	}
	
}
