// The start's settings panel (see README): its toggles, sliders and dropdowns, each bound to its setting, the
// buttons a scene file wires, and the shortcut keys panel with a row for each key.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static readonly SettingType[] settingToggles =
    {
        SettingType.Shadows, SettingType.HighQualityGraphics, SettingType.SkyAndClouds, SettingType.WaterReflections,
        SettingType.SinglishMode, SettingType.HideBuildings, SettingType.ShowBuildingStatus, SettingType.RightMouseToRotateCamera,
        SettingType.VSync, SettingType.AntiAliasing, SettingType.HDR, SettingType.MouseToMove, SettingType.Sharks
    };

    static readonly string[] colonyKeys =
    {
        "journalKey", "upgradeKey", "up", "left", "down", "right", "cancel", "moveKey", "rotateKey", "upgradeKey2", "deleteKey",
        "rotateLeftKey", "rotateRightKey", "photoMode", "interactKey", "interact2Key", "inventoryKey", "characterPanelKey",
        "menuPanelKey", "logbookKey", "guidebook", "objectivesOverviewKey", "prioritiesKey", "settlerPrioritiesKey",
        "spellbookKey", "whistle", "multiBuildKey", "upgradeModeKey", "deleteModeKey"
    };

    /// <summary>The controls of the settings page, its buttons' listeners, and the shortcut keys rows.</summary>
    static void SettingsControls(SceneKit k, SettingsPanel sp, ShortcutKeysManager keys)
    {
        GameObject page = sp.activeTab = sp.initializeSettings.gameObject;
        // UI scale 1.25 is a larger UI (SettingSlider), and 0 would divide the reference resolution by zero.
        SettingRange(sp.uiScaleSlider, 0.5f, 1.5f);
        foreach (SettingType type in settingToggles)
        {
            SettingToggle t = k.New<SettingToggle>(type + "Toggle", page);
            t.settingType = type;
            t.toggle = k.Add<Toggle>(t.gameObject);
            if (type == SettingType.Shadows) sp.toggleShadows = t.toggle;
            if (type == SettingType.HighQualityGraphics) sp.toggleHighQuality = t.toggle;
            if (type == SettingType.SkyAndClouds) sp.skyAndCloudsToggle = t.toggle;
        }
        sp.cameraSensitivitySlider = SettingSlider<SettingSlider>(k, page, SettingType.CameraSensitivity, 0.1f, 3).slider;
        SettingSlider<SettingSlider>(k, page, SettingType.AutosaveInterval, 1, 30).slider.wholeNumbers = true;
        sp.musicSlider = SettingSlider<MusicSFXSlider>(k, page, SettingType.MusicVolume, 0, 1);
        sp.soundSlider = SettingSlider<MusicSFXSlider>(k, page, SettingType.SoundVolume, 0, 1);
        foreach (MusicSFXSlider s in new[] { sp.musicSlider, sp.soundSlider })
        {
            s.audioMixer = new UnityEngine.Audio.AudioMixer();
            s.muteToggle = k.New<Toggle>("Mute", s.gameObject);
        }
        SettingDropdown fps = k.New<SettingDropdown>("MaxFPSDropdown", page);
        fps.settingType = SettingType.MaxFPS;
        fps.dropdown = k.Add<TMPro.TMP_Dropdown>(fps.gameObject);
        fps.dropdown.AddOptions(new System.Collections.Generic.List<string> { "30", "60", "80", "100", "120", "144", "200", "240", "Unlimited" });
        SettingDropdown res = k.New<SettingDropdown>("ResolutionDropdown", page);
        res.settingType = SettingType.Resolution;
        sp.resolutionDropdown = res.dropdown = k.Add<ResolutionDropdown>(res.gameObject).dropdown = k.Add<TMPro.TMP_Dropdown>(res.gameObject);

        // The calls the prefab file gives the panel's buttons.
        sp.fullScreenToggle = k.New<Toggle>("FullScreenToggle", sp.gameObject);
        Wire(sp.fullScreenToggle.onValueChanged, sp.justToggledIsFullScreen);
        Wire((sp.closeButton = k.Button("CloseButton", sp.gameObject)).onClick, sp.Toggle);
        Wire((sp.quitToDesktopButton = k.Button("QuitToDesktopButton", sp.gameObject)).onClick, sp.QuitToDesktop);
        Wire(k.Button("ResetSoundsButton", sp.gameObject).onClick, sp.ResetMusicAndSoundsToDefault);
        Wire(k.Button("ResetPageButton", sp.gameObject).onClick, sp.ResetThisPageToggleAndSliders);
        Wire(k.Button("ResetAllButton", sp.gameObject).onClick, sp.initializeSettings.ResetSettingsToDefault);
        // The stats upload, which shows itself in the game scene only: its OnEnable runs each time the panel opens, as the
        // global canvas itself stays enabled across scenes.
        k.Add<SubmitStatsButton>(k.Button("SubmitStatsButton", sp.gameObject).gameObject);

        // One row for each key of ShortcutKeys the colony game reads (the others are read only by the idle
        // game's ShortcutScreen and attribute panel), in their order; the row's index in ShortcutKeys is in its name.
        System.Reflection.FieldInfo[] fields = typeof(ShortcutKeys).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            if (System.Array.IndexOf(colonyKeys, fields[i].Name) < 0) continue;
            ShortcutKeyInputField row = k.New<ShortcutKeyInputField>("ShortcutKey (" + i + ")", keys.gameObject);
            k.Slots(row, "inputField", "!warningSign", "nameText");
            row.nameText.text = fields[i].Name;
        }
    }

    static void Wire(UnityEngine.Events.UnityEventBase e, UnityEngine.Events.UnityAction call) => UnityEditor.Events.UnityEventTools.AddVoidPersistentListener(e, call);

    static T SettingSlider<T>(SceneKit k, GameObject page, SettingType type, float min, float max) where T : SettingSlider
    {
        T s = k.New<T>(type + "Slider", page);
        s.settingType = type;
        SettingRange(s.slider = k.Add<Slider>(s.gameObject), min, max);
        return s;
    }

    static void SettingRange(Slider slider, float min, float max)
    {
        slider.minValue = min;
        slider.maxValue = max;
    }
}
