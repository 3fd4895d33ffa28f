/*
 * Extends the setting slider for the music, sound and voice volumes, each paired with a mute
 * toggle. Slider and toggle changes are written to the saved settings. A decibel value is then
 * sent to the AudioMixer's exposed parameter named after the setting type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MusicSFXSlider : SettingSlider
{
    public AudioMixer audioMixer;

    public Toggle muteToggle;

    /// <summary>
    /// Unity calls Reset in the editor; it fills in the toggle from the children.
    /// </summary>
    private void Reset()
    {
        muteToggle = GetComponentInChildren<Toggle>();
    }

    public override void Initialize()
    {
        base.Initialize();
        // The base Initialize has already turned saving on, so it is switched off here to keep the
        // first UpdateToggle from triggering a save.
        allowSaving = false;
        muteToggle.onValueChanged.AddListener((a) => { UpdateToggle(); });
        UpdateToggle();

        allowSaving = true;
    }

    public override void UpdateUI()
    {
        // The base method handles none of the volume types, so it only runs the base hook here.
        base.UpdateUI();
        if (settingType == SettingType.MusicVolume)
        {
            slider.value = SaveLoad.settings.MusicVolume;
            muteToggle.isOn = SaveLoad.settings.MusicMuted;
        }
        else if (settingType == SettingType.SoundVolume)
        {
            slider.value = SaveLoad.settings.SoundVolume;
            muteToggle.isOn = SaveLoad.settings.SoundMuted;
        }
        else if (settingType == SettingType.VoiceVolume)
        {
            slider.value = SaveLoad.settings.VoiceVolume;
            muteToggle.isOn = SaveLoad.settings.VoiceMuted;
        }
    }

    void UpdateToggle()
    {
        if (settingType == SettingType.MusicVolume)
        {
            SaveLoad.settings.MusicMuted = muteToggle.isOn;
        }
        else if (settingType == SettingType.SoundVolume)
        {
            SaveLoad.settings.SoundMuted = muteToggle.isOn;
        }
        else if (settingType == SettingType.VoiceVolume)
        {
            SaveLoad.settings.VoiceMuted = muteToggle.isOn;
        }

        // Toggle changes apply to the mixer but do not call SaveChanges; only a slider change
        // saves.
        ApplyChanges();
    }

    public override void UpdateSetting()
    {
        if (settingType == SettingType.MusicVolume)
        {
            SaveLoad.settings.MusicVolume = slider.value;
        }
        else if (settingType == SettingType.SoundVolume)
        {
            SaveLoad.settings.SoundVolume = slider.value;
        }
        else if (settingType == SettingType.VoiceVolume)
        {
            SaveLoad.settings.VoiceVolume = slider.value;
        }

        ApplyChanges();
        SaveChanges();
    }

    /// <summary>
    /// Applies the saved volume to the mixer again, e.g. after the audio device changed.
    /// </summary>
    public void ReapplyChanges()
    {
        ApplyChanges();
    }

    void ApplyChanges()
    {
        // Music is scaled by half, voice by 0.75, and sound is left unscaled before converting to
        // decibels.
        float f = slider.value;
        if (settingType == SettingType.MusicVolume)
        {
            f *= 0.5f;
        }
        else if (settingType == SettingType.SoundVolume)
        {

        }
        else if (settingType == SettingType.VoiceVolume)
        {
            f *= 0.75f;
        }


        // The threshold uses the raw slider value, not f. At 0.01 or below, or while muted, the
        // parameter is set to -80 dB.
        if (slider.value <= 0.01f || muteToggle.isOn)
        {
            audioMixer.SetFloat(settingType.ToString(), -80);
        }
        else if (f <= 1f)
        {
            // Converts linear gain to decibels; for example, music at slider 1 gives f = 0.5, so
            // about -6 dB.
            audioMixer.SetFloat(settingType.ToString(), Mathf.Log10(f) * 20);
        }
        else
        {
            // Above 1, the gain rises linearly at 20 dB per unit; for example, f = 1.5 gives +10
            // dB.
            audioMixer.SetFloat(settingType.ToString(), (f - 1) * 20);
        }
    }
}
