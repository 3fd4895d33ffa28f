/*
 * Ties a UI slider to one of several numeric settings. Initialize hooks up the slider, loads the
 * saved value and applies it once before saving is turned on. Each later change writes the value
 * to SaveLoad.settings, applies side effects such as UI scaling, updates the label and saves.
 * MusicSFXSlider builds on this and reuses the saving gate.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingSlider : Setting
{
    [HideInInspector]
    public Slider slider;

    public TMP_Text valueText;

    /// <summary>
    /// Subclasses use this to hold off saving during their own setup.
    /// </summary>
    protected bool allowSaving;

    public override void Initialize()
    {
        base.Initialize();
        slider = GetComponent<Slider>();
        // The listener is added before UpdateUI, so loading the saved value can already call
        // UpdateSetting while saving is still off.
        slider.onValueChanged.AddListener((a) => { UpdateSetting(); });
        UpdateUI();
        UpdateSetting();
        allowSaving = true;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (settingType == SettingType.UiScale)
        {
            slider.value = SaveLoad.settings.UiScale;
        }
        else if (settingType == SettingType.CameraSensitivity)
        {
            slider.value = SaveLoad.settings.CameraSensitivity;
        }
		else if (settingType == SettingType.DanceFloorLightIntensity) 
		{
			slider.value = SaveLoad.settings.DanceFloorLightIntensity;
		}
        else if (settingType == SettingType.AutosaveInterval)
        {
            // The setting is stored in seconds and shown in minutes; for example, 300 is shown as
            // 5.
            slider.value = SaveLoad.settings.AutosaveInterval / 60;
        }
        else if (settingType == SettingType.RecalculateJobsInterval)
        {
            slider.value = SaveLoad.settings.RecalculateJobsInterval;
        }
    }

    public override void UpdateSetting()
    {
        base.UpdateSetting();
        if (settingType == SettingType.UiScale)
        {
            SaveLoad.settings.UiScale = slider.value;

            // Relies on CanvasManager having collected the canvases already; canvases from a newly
            // loaded scene are covered once it reinitializes.
            foreach (var item in CanvasGlobal.instance.canvasManager.canvases)
            {
                float fac = slider.value;
                
                // this fix stops issues when the scene is a world space phone ui (like in beyond the sea)
                CanvasScaler scaler = item.GetComponent<CanvasScaler>();
                // Canvases without a CanvasScaler are skipped.
                if (scaler != null)
                {
                    // A smaller reference resolution makes the UI larger; for example, a factor of
                    // 1.25 gives 2048x1152.
                    scaler.referenceResolution = new Vector2(2560f / fac, 1440f / fac);
                }
            }
        }
        else if (settingType == SettingType.CameraSensitivity)
        {
            SaveLoad.settings.CameraSensitivity = slider.value;
        }
		else if (settingType == SettingType.DanceFloorLightIntensity) 
		{
			SaveLoad.settings.DanceFloorLightIntensity = slider.value;
		}
        else if (settingType == SettingType.AutosaveInterval)
        {
            // Rounds to whole minutes before storing seconds; for example, 2.6 becomes 3, which is
            // 180 s.
            SaveLoad.settings.AutosaveInterval = Mathf.RoundToInt(slider.value) * 60;
        }
        else if (settingType == SettingType.RecalculateJobsInterval)
        {
            SaveLoad.settings.RecalculateJobsInterval = slider.value;
        }

        if (valueText)
        {
            // The label shows the rounded value, so 1.4 appears as "1".
            valueText.text = Mathf.RoundToInt(slider.value).ToString();
        }

        SaveChanges();
    }

    public override void ResetToDefault()
    {
        base.ResetToDefault();
        if (settingType == SettingType.UiScale)
        {
            // Each case copies only its own field from a fresh Settings instance, leaving every
            // other setting as it is.
            SaveLoad.settings.UiScale = new Settings().UiScale;
        }
        else if (settingType == SettingType.CameraSensitivity)
        {
            SaveLoad.settings.CameraSensitivity = new Settings().CameraSensitivity;
        }
        else if (settingType == SettingType.DanceFloorLightIntensity)
        {
            SaveLoad.settings.DanceFloorLightIntensity = new Settings().DanceFloorLightIntensity;
        }
        else if (settingType == SettingType.AutosaveInterval)
        {
            SaveLoad.settings.AutosaveInterval = new Settings().AutosaveInterval;
        }
        else if (settingType == SettingType.RecalculateJobsInterval)
        {
            SaveLoad.settings.RecalculateJobsInterval = new Settings().RecalculateJobsInterval;
        }
        // The slider is refreshed from the reset value, and any change to it goes through the
        // listener, which writes the value back and saves it.
        UpdateUI();
    }

    protected void SaveChanges()
    {
        // Saving stays off until Initialize has finished, or while a subclass clears this flag.
        if (allowSaving)
		{
			SaveLoad.saveSettings ();
		}
    }
}
