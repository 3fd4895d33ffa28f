// Tests of managing settlers in the game scene: the characters panel from the menu, the settler panel's rename and
// gift, the work priorities, and what the save keeps of them.
using System.Linq;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class ManageSettlersTests
{
    [Fact]
    public void ASettlerIsRenamedGiftedAndKeptFromABuildingAndTheSaveKeepsIt()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager cm = CharacterManager.instance;
        cm.spawnNewCharacter("Bea", false, 0, 1);
        cm.spawnNewCharacter("Cal", true, 2, 1);
        Loop.RunFrames(5);
        Character bea = cm.characters.Single(c => c.charName == "Bea");

        // The characters shortcut opens the menu on the characters tab.
        Toolbox.instance.menuPanelContainer.ToggleTab(MenuPanel.CHARACTERS_PANEL_TAB);
        Loop.RunFrames(1);
        Assert.True(Toolbox.instance.charactersPanel.isOpen);

        cm.selectCharacter(bea);
        Loop.RunFrames(1);
        Assert.Same(bea, cm.charPanel.character);
        RenameSettlerPanel rename = cm.charPanel.renameSettlerPanel;
        rename.Open(bea);
        Loop.RunFrames(1);
        rename.inputField.text = "Beatrix";
        rename.okButton.onClick.Invoke();
        Assert.Equal("Beatrix", bea.charName);

        // A meal is a gift: the gift panel takes it from the inventory.
        Inventory.instance.AddItem(ItemType.Meal, 1, false);
        cm.charPanel.ClickedGiftButton();
        Loop.RunFrames(1);
        Toolbox.instance.seedPanel.ClickedSeedButton(0);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Meal));

        cm.settlerPrioritiesContainer.Open(false);
        Loop.RunFrames(1);
        SettlerPriorities priorities = cm.settlerPrioritiesContainer.settlerPriorities;
        priorities.ExcludeAll();
        Assert.Contains(BuildingType.Cookhouse, bea.excludedBuildings);
        priorities.IncludeAll();
        priorities.btns.Single(b => b.data.buildingType == BuildingType.Cookhouse).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(new[] { BuildingType.Cookhouse }, bea.excludedBuildings);
        priorities.Close();
        TestScenes.AssertNoException();

        // The game's save-and-change-scene route, back into the game scene.
        Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene(Scenes.GAME_SCENE);
        Loop.RunFrames(30);
        Character back = CharacterManager.instance.characters.Single(c => c.charName == "Beatrix");
        Assert.Equal(new[] { BuildingType.Cookhouse }, back.excludedBuildings);
        TestScenes.AssertNoException();
    }
}
