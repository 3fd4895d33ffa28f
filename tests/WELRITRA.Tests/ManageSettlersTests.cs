// Tests of managing settlers in the game scene: the characters panel from the menu, the settler panel's rename and
// gift, the work priorities, and what the save keeps of them.
using System.Linq;
using UnityEngine;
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

        // Expelling Cal asks first (popup 51); Bea stays.
        cm.selectCharacter(cm.characters.Single(c => c.charName == "Cal"));
        cm.charPanel.ClickedDeleteButton();
        PopupBox.instance.button0.onClick.Invoke();
        Loop.RunFrames(2);
        Assert.Same(bea, Assert.Single(cm.characters));
        TestScenes.AssertNoException();

        // Saved, and the game scene left as the game leaves it (the menu hands the settings panel back).
        SaveGame.DoSaveOperations();
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        Character back = CharacterManager.instance.characters.Single(c => c.charName == "Beatrix");
        Assert.Equal(new[] { BuildingType.Cookhouse }, back.excludedBuildings);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ASettlerSentToSchoolLearnsTheTraitAfterItsTime()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager.instance.spawnNewCharacter("Bea", false, 0, 1);
        Loop.RunFrames(5);
        Character bea = CharacterManager.instance.characters[0];
        BuildingManager bm = BuildingManager.instance;
        Vector3 cell = Game.positionOfFirstOrePatch + Vector3.right;
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.School);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(cell));
        bm.ExitBuildingMode();

        // Selecting the school opens its panel; the player picks Bea's new trait and pays 2 sun gems and a plank; it takes a minute.
        bm.SelectBuilding(bm.GetBuildingAtPositionImproved(cell));
        Loop.RunFrames(1);
        SchoolPanel panel = School.instance.schoolPanel;
        panel.schoolCharacterPanelsScript.schoolCharacterPanels.Single(p => p.character == bea).addTraitButton.onClick.Invoke();
        TraitIcon energetic = panel.newTraitIcons.Single(i => i.trait.traitType == TraitType.Energetic);
        energetic.button.onClick.Invoke();
        // Without the cost it is refused.
        panel.learnTraitButton.onClick.Invoke();
        Assert.Null(bea.learner.traitBeingLearnt);

        Inventory.instance.AddItem(ItemType.SunGem, 2, false);
        Inventory.instance.AddItem(ItemType.Planks, 1, false);
        panel.learnTraitButton.onClick.Invoke();
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.SunGem));
        Assert.Equal(TraitType.Energetic, bea.learner.traitBeingLearnt.traitType);
        Loop.RunFrames(30 * 50);
        Assert.False(bea.HasPermTrait(TraitType.Energetic));
        Loop.RunFrames(30 * 15);
        Assert.True(bea.HasPermTrait(TraitType.Energetic));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ASettlersPanelShowsEachOfHerNeedsOnce()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager cm = CharacterManager.instance;
        cm.spawnNewCharacter("Bea", false, 0, 1);
        Loop.RunFrames(5);
        cm.selectCharacter(cm.characters.Single(c => c.charName == "Bea"));
        Loop.RunFrames(1);
        // One bar a need, none twice; the bots' electricity is not hers.
        Assert.Equal(new[] { ItemType.Hunger, ItemType.Thirst, ItemType.Rest, ItemType.Happiness, ItemType.Health },
            cm.charPanel.GetComponentsInChildren<StatBar>(true).Where(b => b.gameObject.activeSelf).Select(b => b.itemType));
        TestScenes.AssertNoException();
    }

    /// <summary>A game whose save lists one dead settler, with the characters panel opened; gives the dead settlers' tab.</summary>
    static SelectCharTypeBtn OpenTheCharactersPanelWithADeadSettler()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Game.current.deadSettlers.Add(new DeadSettlerData("Dee", ItemType.Hunger, false, 3));
        Toolbox.instance.menuPanelContainer.ToggleTab(MenuPanel.CHARACTERS_PANEL_TAB);
        Loop.RunFrames(1);
        return Object.FindObjectsOfType<SelectCharTypeBtn>().Single(t => t.characterType == CharacterType.DeadSettler);
    }

    [Fact]
    public void ADeadSettlersRowInTheCharactersPanelTakesAClick()
    {
        SelectCharTypeBtn deadTab = OpenTheCharactersPanelWithADeadSettler();
        CharactersPanel panel = Toolbox.instance.charactersPanel;
        deadTab.button.onClick.Invoke();
        Loop.RunFrames(1);
        CharacterButton row = panel.characterButtonsGroup.GetComponentsInChildren<CharacterButton>().First();
        Assert.Equal("Dee", row.nameText.text);
        row.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Loop.RunFrames(1);
        Assert.Null(CharacterManager.instance.selectedCharacter);
        TestScenes.AssertNoException();
        // The game scene left as the game leaves it (the menu hands the settings panel back).
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
    }

    [Fact]
    public void TheDeadSettlersTabCountsTheDead()
    {
        string count = OpenTheCharactersPanelWithADeadSettler().countText.text;
        TestScenes.AssertNoException();
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
        Assert.Equal("1", count);
    }
}
