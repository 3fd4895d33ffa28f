// Tests of the settings panel of the start's global canvas: Escape in the game, settings applied, saved, read back and reset; a key rebound.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class SettingsTests
{
    [Fact]
    public void EscapeClosesOneOpenThingAPressThenLeavesBuildingModeThenOpensTheSettings()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingButtons bar = BuildingManager.instance.buildingButtons;
        bar.tabButtons[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        System.Array.Find(bar.buildingButtons, b => b.gameObject.activeSelf && b.buildingType == BuildingType.Storage_Box).button.onClick.Invoke();
        Assert.True(BuildingManager.instance.inBuildingMode);

        // What stands open (the objectives overview and the logbook of a new game, a popup) closes first, one a press.
        int open = (Toolbox.instance.objectivesManager.isObjectivesOverviewPanelUiOpen ? 1 : 0) + (Logbook.instance.isOpen ? 1 : 0) + (PopupBox.instance.isOpen ? 1 : 0);
        int presses = 0;
        for (; presses < 6 && BuildingManager.instance.inBuildingMode; presses++) PressEscape();
        Assert.Equal(open + 1, presses);
        // Then it deselects (the build bar's tab), then opens the settings.
        PressEscape();
        Assert.True(bar.currentTab == -1 && !Toolbox.instance.menuPanelContainer.isOpen);
        PressEscape();
        Assert.True(Toolbox.instance.menuPanelContainer.isOpen && CanvasGlobal.instance.settingsPanel.gameObject.activeInHierarchy);
        TestScenes.AssertNoException();
        // What leaving the game scene does: the menu panel gives the global settings panel back.
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
    }

    static void PressEscape()
    {
        Input.PressKey(KeyCode.Escape);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.Escape);
        Loop.RunFrames(1);
    }

    [Fact]
    public void SettingsAreSavedReadBackAndResetAndAReboundKeyWorks()
    {
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        SettingsPanel sp = CanvasGlobal.instance.settingsPanel;
        sp.Toggle();
        bool shadows = SaveLoad.settings.Shadows;
        sp.toggleShadows.isOn = !shadows;
        ((SettingSlider)sp.initializeSettings.GetSetting(SettingType.AutosaveInterval)).slider.value = 5;
        Assert.Equal(shadows ? ShadowQuality.Disable : ShadowQuality.All, QualitySettings.shadows);

        // The next launch reads them back; the reset puts the defaults back and saves them.
        SaveLoad.Load();
        Assert.True(SaveLoad.settings.Shadows != shadows && SaveLoad.settings.AutosaveInterval == 300);
        sp.transform.Find("ResetAllButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        SaveLoad.Load();
        Assert.True(SaveLoad.settings.Shadows == new Settings().Shadows && SaveLoad.settings.AutosaveInterval == new Settings().AutosaveInterval);
        sp.closeButton.onClick.Invoke();
        Assert.False(sp.gameObject.activeSelf);

        // Photo mode rebound to F9: the field takes the next key pressed.
        ShortcutKeysManager keys = CanvasGlobal.instance.shortcutKeysManager;
        keys.Open();
        int index = System.Array.FindIndex(typeof(ShortcutKeys).GetFields(), f => f.Name == "photoMode");
        ShortcutKeyInputField field = System.Array.Find(keys.inputFields, f => f.index == index);
        field.inputField.onSelect.Invoke(field.inputField.text);
        Input.PressKey(KeyCode.F9);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.F9);
        field.inputField.onDeselect.Invoke("");
        keys.Close();
        Assert.Equal("F9", field.inputField.text);

        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Input.PressKey(KeyCode.F9);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.F9);
        Assert.True(Toolbox.instance.isPhotoMode);
        Toolbox.instance.TogglePhotoMode();
        SaveLoad.shortcutKeys.photoMode = KeyCode.F11;
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheShortcutKeysPanelWarnsOnlyWhereAKeyIsBoundTwice()
    {
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        ShortcutKeysManager keys = CanvasGlobal.instance.shortcutKeysManager;
        System.Reflection.FieldInfo[] fields = typeof(ShortcutKeys).GetFields();
        string Warned() => string.Join(",", System.Linq.Enumerable.Select(System.Array.FindAll(keys.inputFields,
            f => f.warningSign.gameObject.activeSelf), f => fields[f.index].Name));
        keys.Open();
        // With the default keys only the game's own double binding of U (upgrade and upgrade mode) warns.
        Assert.Equal("upgradeKey,upgradeModeKey", Warned());

        // Interact rebound to X, the delete mode's key: both rows warn; E again clears them.
        ShortcutKeyInputField interact = System.Array.Find(keys.inputFields, f => fields[f.index].Name == "interactKey");
        void Bind(KeyCode key)
        {
            interact.inputField.onSelect.Invoke(interact.inputField.text);
            Input.PressKey(key);
            Loop.RunFrames(1);
            Input.ReleaseKey(key);
            interact.inputField.onDeselect.Invoke("");
        }
        Bind(KeyCode.X);
        Assert.Equal("upgradeKey,interactKey,upgradeModeKey,deleteModeKey", Warned());
        Bind(KeyCode.E);
        Assert.Equal("upgradeKey,upgradeModeKey", Warned());
        keys.Close();
        TestScenes.AssertNoException();
    }
}
