/*
 * Binds one UI toggle to one boolean field of the shared SaveLoad.settings object, selected by
 * settingType. Initialize registers a value-changed listener, pushes the stored value into the
 * toggle with UpdateUI, applies it once with UpdateSetting, and only then enables saving. Each
 * later change runs UpdateSetting. It copies toggle.isOn back into the settings, applies the
 * immediate effect for that setting type, and writes the settings to storage.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class SettingToggle : Setting
{
    public Toggle toggle;
    /// <summary>
    /// Stays false until Initialize finishes, so the values applied during initialization are not
    /// written back to storage.
    /// </summary>
    bool allowSaving;

    public override void Initialize()
    {
        base.Initialize();

        // The listener is added before UpdateUI runs. If the stored value differs from the
        // toggle's current state, setting isOn in UpdateUI already fires UpdateSetting.
        // allowSaving is still false at that point, so nothing is saved.
        toggle.onValueChanged.AddListener((a) => UpdateSetting());

        UpdateUI();
        // Called explicitly because UpdateUI fires no listener when the toggle already shows the
        // stored value, and the side effects below must still run once.
        UpdateSetting();
        allowSaving = true;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        // A settingType with no case here leaves the toggle as it is.
        switch (settingType)
        {
            case SettingType.HighQualityGraphics:
                toggle.isOn = SaveLoad.settings.HighQualityGraphics;
                break;
            case SettingType.WaterReflections:
                toggle.isOn = SaveLoad.settings.WaterReflections;
                break;
            case SettingType.Shadows:
                toggle.isOn = SaveLoad.settings.Shadows;
                break;
            case SettingType.SinglishMode:
                toggle.isOn = SaveLoad.settings.SinglishMode;
                break;
            case SettingType.HideBuildings:
                toggle.isOn = SaveLoad.settings.HideBuildings;
                break;
            case SettingType.ShowBuildingStatus:
                toggle.isOn = SaveLoad.settings.ShowBuildingStatus;
                break;
            case SettingType.RightMouseToRotateCamera:
                toggle.isOn = SaveLoad.settings.RightMouseToRotateCamera;
                break;
            case SettingType.VSync:
                toggle.isOn = SaveLoad.settings.VSync;
                break;
            case SettingType.AntiAliasing:
                toggle.isOn = SaveLoad.settings.AntiAliasing;
                break;
            case SettingType.ShowFPS:
                toggle.isOn = SaveLoad.settings.ShowFPS;
                break;
            case SettingType.HDR:
                toggle.isOn = SaveLoad.settings.HDR;
                break;
            case SettingType.SkyAndClouds:
                toggle.isOn = SaveLoad.settings.SkyAndClouds;
                break;
            case SettingType.MouseToMove:
                toggle.isOn = SaveLoad.settings.MouseToMove;
                break;
            case SettingType.DepthOfField:
                toggle.isOn = SaveLoad.settings.DepthOfField;
                break;
            case SettingType.Sharks:
                toggle.isOn = SaveLoad.settings.Sharks;
                break;
        }
    }

    public override void UpdateSetting()
    {
        base.UpdateSetting();

        // Mirrors the cases in UpdateUI; a type missing from either switch would not round-trip
        // between the toggle and the settings.
        switch (settingType)
        {
            case SettingType.HighQualityGraphics:
                SaveLoad.settings.HighQualityGraphics = toggle.isOn;
                break;
            case SettingType.Shadows:
                SaveLoad.settings.Shadows = toggle.isOn;
                break;
            case SettingType.WaterReflections:
                SaveLoad.settings.WaterReflections = toggle.isOn;
                break;
            case SettingType.SinglishMode:
                SaveLoad.settings.SinglishMode = toggle.isOn;
                break;
            case SettingType.HideBuildings:
                SaveLoad.settings.HideBuildings = toggle.isOn;
                break;
            case SettingType.ShowBuildingStatus:
                SaveLoad.settings.ShowBuildingStatus = toggle.isOn;
                break;
            case SettingType.RightMouseToRotateCamera:
                SaveLoad.settings.RightMouseToRotateCamera = toggle.isOn;
                break;
            case SettingType.VSync:
                SaveLoad.settings.VSync = toggle.isOn;
                break;
            case SettingType.AntiAliasing:
                SaveLoad.settings.AntiAliasing = toggle.isOn;
                break;
            case SettingType.ShowFPS:
                SaveLoad.settings.ShowFPS = toggle.isOn;
                break;
            case SettingType.HDR:
                SaveLoad.settings.HDR = toggle.isOn;
                break;
            case SettingType.SkyAndClouds:
                SaveLoad.settings.SkyAndClouds = toggle.isOn;
                break;
            case SettingType.MouseToMove:
                SaveLoad.settings.MouseToMove = toggle.isOn;
                break;
            case SettingType.DepthOfField:
                SaveLoad.settings.DepthOfField = toggle.isOn;
                break;
            case SettingType.Sharks:
                SaveLoad.settings.Sharks = toggle.isOn;
                break;
        }

        // Only the types below need an immediate effect; the other types just store the value.
        if (settingType == SettingType.HighQualityGraphics)
        {
            // JustChangedQuality reads the panel's own toggleHighQuality and toggleShadows, not
            // this toggle directly.
            CanvasGlobal.instance.settingsPanel.JustChangedQuality();
        }
        else if (settingType == SettingType.WaterReflections)
        {
            // Raises onWaterReflectionsChanged; subscribers such as ToggleWaterQuality then swap
            // their water objects.
            CanvasGlobal.instance.settingsPanel.JustChangedWaterReflections();
        }
        else if (settingType == SettingType.Shadows)
        {
            QualitySettings.shadows = toggle.isOn ? ShadowQuality.All : ShadowQuality.Disable;
            SaveLoad.settings.Shadows = toggle.isOn;
        }
        else if (settingType == SettingType.HideBuildings)
        {
            // Skipped when there is no Toolbox or it has no underwater reference.
            if (Toolbox.instance != null && Toolbox.instance.underwater != null)
            {
                Toolbox.instance.underwater.UpdateBuildingRenderingStates();
            }
        }
        else if (settingType == SettingType.Sharks)
        {
            if (Shark.instance != null)
            {
                Shark.instance.UpdateVisibility();
            }
        }
        else if (settingType == SettingType.ShowBuildingStatus)
        {
            // Unity's bool conversion is false for a missing or destroyed manager.
            // GetComponentInChildren(true) also finds inactive icons, so hidden icons get the new
            // sprite too.
            if (BuildingManager.instance)
            {
                foreach (BuildingScript building in BuildingManager.instance.buildings)
                {
                    building.GetComponentInChildren<BuildingStatusIcon>(true).UpdateSprite();
                }
            }
        }
        else if (settingType == SettingType.VSync)
        {
            // A count of 1 waits for every vertical blank; 0 turns vsync off.
            QualitySettings.vSyncCount = toggle.isOn ? 1 : 0;
        }
        else if (settingType == SettingType.DepthOfField)
        {
            DepthOfField depthOfField;
            // Changes the DepthOfField override on the PC post-process volume's profile, so the
            // change applies wherever that profile is used.
            CanvasGlobal.instance.settingsPanel.postProcessPC.GetComponent<PostProcessVolume>().profile.TryGetSettings(out depthOfField);
            depthOfField.enabled.value = toggle.isOn;
        }
        else if (settingType == SettingType.ShowFPS)
        {
            CanvasGlobal.instance.fpsCounterWELRITRA.JustChangedShowFpsSetting();
        }
        else if (settingType == SettingType.MouseToMove)
        {
            // Runs only with a local player. Movement is re-enabled if the character is allowed to
            // move. The AI navigation target is snapped to the player's own position, so the
            // character is left standing where it is. The boat gets the same treatment, and the
            // selection script rebuilds its layer masks.
            if (PlayerManager.LocalPlayerInstance != null)
            {
                PlayerScript playerScript = PlayerManager.LocalPlayerInstance.GetComponent<PlayerScript>();
                if (playerScript.character.ableToMove)
                {
                    playerScript.character.enableMovement();
                }
                playerScript.character.aiCharacterControl.target.transform.position = playerScript.transform.position;
                if (PlayerBoat.instance)
                {
                    PlayerBoat.instance.MoveBoatToMouseClickedPosition(PlayerBoat.instance.transform.position);
                }
                SelectObjectScript selectObjectScript = FindObjectOfType<SelectObjectScript>();
                if (selectObjectScript)
                {
                    selectObjectScript.UpdateLayerMasks();
                }
            }
        }

        // False during Initialize, true for every change after it.
        if (allowSaving)
        {
            SaveLoad.saveSettings();
        }
    }
}
