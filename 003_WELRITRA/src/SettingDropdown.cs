/*
 * Ties a dropdown to either the max FPS setting or the resolution setting. Initialize builds the
 * resolution options, shows the saved index and applies it once without saving. It then listens,
 * so each later change writes the index back, applies it and saves.
 */
using UnityEngine;
using TMPro;

public class SettingDropdown : Setting
{
    public TMP_Dropdown dropdown;

    private bool allowSaving;

    private void Reset()
    {
        dropdown = GetComponent<TMP_Dropdown>();
    }

    public override void Initialize()
    {
        base.Initialize();
        // The resolution options have to exist before UpdateUI checks the saved index against the
        // option count.
        if (settingType == SettingType.Resolution)
        {
            GetComponent<ResolutionDropdown>().Initialize();
        }
        UpdateUI();
        UpdateSetting();
        // Saving is turned on only after the first apply, so startup does not write the settings
        // file.
        allowSaving = true;


        // The listener is added last, so setting the value during initialization does not call it.
        dropdown.onValueChanged.AddListener((a) => { UpdateSetting(); });
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        int index = 0;

        switch (settingType)
        {
            case SettingType.MaxFPS:
                index = SaveLoad.settings.MaxFPSoptionIndexSelected;
                break;
            case SettingType.Resolution:
                index = SaveLoad.settings.resolutionSelected;
                break;
            default:
                break;
        }

        // An index that is too large falls back to the last option for resolution and to the first
        // option (30 fps) for max FPS. For example, a saved index of 12 with 8 options selects 7.
        if (index > dropdown.options.Count - 1)
        {
            if (settingType == SettingType.Resolution)
            {
                dropdown.value = dropdown.options.Count - 1;
            }
            else
            {
                dropdown.value = 0;
            }
        }
        else
        {
            dropdown.value = index;
        }
    }

    public override void UpdateSetting()
    {
        base.UpdateSetting();

        switch (settingType)
        {
            case SettingType.MaxFPS:
                SaveLoad.settings.MaxFPSoptionIndexSelected = dropdown.value;
                break;
            case SettingType.Resolution:
                SaveLoad.settings.resolutionSelected = dropdown.value;
                break;
            default:
                break;
        }

        if (settingType == SettingType.Resolution)
        {
            // Guards against a negative dropdown value before indexing into the filtered list.
            if (dropdown.value >= 0)
            {
                Resolution r = GetComponent<ResolutionDropdown>().filteredResolutions[dropdown.value];
                // Keeps the current fullscreen state.
                Screen.SetResolution(r.width, r.height, Screen.fullScreen);
            }
        }
        else if (settingType == SettingType.MaxFPS)
        {
            // Maps each option index to a frame rate; index 8 sets -1, Unity's platform default.
            // Any other index leaves the target unchanged. Unity ignores this target while vSync
            // is active.
            switch (dropdown.value)
            {
                case 0:
                    Application.targetFrameRate = 30;
                    break;
                case 1:
                    Application.targetFrameRate = 60;
                    break;
                case 2:
                    Application.targetFrameRate = 80;
                    break;
                case 3:
                    Application.targetFrameRate = 100;
                    break;
                case 4:
                    Application.targetFrameRate = 120;
                    break;
                case 5:
                    Application.targetFrameRate = 144;
                    break;
                case 6:
                    Application.targetFrameRate = 200;
                    break;
                case 7:
                    Application.targetFrameRate = 240;
                    break;
                case 8:
                    Application.targetFrameRate = -1;
                    break;
            }
        }
        
        if (allowSaving)
        {
            SaveLoad.saveSettings();
        }
    }
}
