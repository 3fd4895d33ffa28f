// Tests of research in the game scene the start builds: the research panel starts it, game time completes it, and saves keep it.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class ResearchTests
{
    /// <summary>Loads the game scene with the given game (null: a new game) and opens the research panel.</summary>
    static ResearchPanel OpenGame(Game game)
    {
        // The 60 frames are 2 s of game time at the 30 frames a second these tests count with, and
        // the reload test relies on them; with null a fresh Game starts, otherwise the given one
        // is loaded.
        TestScenes.Load(Scenes.GAME_SCENE, game, 60);
        Toolbox.instance.researchPanelContainer.open();
        // One frame lets the opened panel set itself up before a test clicks in it.
        Loop.RunFrames(1);
        return Toolbox.instance.researchPanel;
    }

    /// <summary>What the player does: selects the research in the tree and clicks its research button.</summary>
    static void ClickResearch(ResearchPanel panel, ResearchType type)
    {
        // The tree button is clicked first so that the panel's research button then acts on this
        // research.
        panel.getButton(type).ClickedButton();
        panel.ClickedResearchButton();
    }

    /// <summary>
    /// The research as an int, used both as the value of currentResearch and as the index into
    /// researchLevels and researchProgress.
    /// </summary>
    const int Interaction = (int)ResearchType.Interaction_Distance;

    [Fact]
    public void AStartedResearchCompletesInGameTimeAndGrantsItsBonus()
    {
        ResearchPanel panel = OpenGame(null);
        // 15 Science leaves 5 after the start, so starting this research costs 10; a
        // currentResearch of -1 means nothing is being researched.
        Inventory.instance.AddItem(ItemType.Science, 15, false);
        float baseDistance = Toolbox.instance.player.interactionDistance;

        ClickResearch(panel, ResearchType.Interaction_Distance);
        Assert.Equal(Interaction, Game.current.currentResearch);
        Assert.Equal(5, Inventory.instance.getItemCount(ItemType.Science));
        // 30 frames are 1 s of the research's 4 s, so the level must still be 0.
        Loop.RunFrames(30);
        Assert.Equal(0, Game.current.researchLevels[Interaction]);

        // 120 more frames bring the total to 5 s, past the 4 s, so the research has completed and
        // set currentResearch back to -1.
        Loop.RunFrames(30 * 4);
        Assert.Equal(1, Game.current.researchLevels[Interaction]);
        Assert.Equal(-1, Game.current.currentResearch);
        // Level 1 raises the distance by 10%; the 3 is the number of decimal places the float
        // comparison keeps.
        Assert.Equal(baseDistance * 1.1f, Toolbox.instance.player.interactionDistance, 3);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AResearchWhosePrerequisiteIsNotDoneCannotStart()
    {
        ResearchPanel panel = OpenGame(null);
        Inventory.instance.AddItem(ItemType.Science, 100, false);

        // Jetpack_Fuel_Duration needs Jetpack_Duration done first, so the click neither starts it
        // nor takes any Science.
        ClickResearch(panel, ResearchType.Jetpack_Fuel_Duration);
        Assert.Equal(-1, Game.current.currentResearch);
        Assert.Equal(100, Inventory.instance.getItemCount(ItemType.Science));

        // Writing the level directly bypasses research completion, so the panel's greyscale icons
        // are refreshed by hand before the click is tried again.
        Game.current.researchLevels[(int)ResearchType.Jetpack_Duration] = 1;
        panel.updateWholePanelGreyscaleIcons();
        ClickResearch(panel, ResearchType.Jetpack_Fuel_Duration);
        Assert.Equal((int)ResearchType.Jetpack_Fuel_Duration, Game.current.currentResearch);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ASavedGameResumesItsResearchWhereItWas()
    {
        ResearchPanel panel = OpenGame(null);
        Inventory.instance.AddItem(ItemType.Science, 10, false);
        ClickResearch(panel, ResearchType.Interaction_Distance);
        Loop.RunFrames(30);
        SaveGame.DoSaveOperations();
        // The clone is taken after the save operations so it holds the 1 s of progress, and it
        // stays as it is while the current game runs on.
        Game saved = Game.current.Clone();
        Assert.Equal(Interaction, saved.currentResearch);
        // 1 s of 4 s gives 0.25, inside 0.2 to 0.3.
        Assert.InRange(saved.researchProgress[Interaction], 0.2f, 0.3f);

        // The reload plays 2 s more: 3 s in all of the research's 4 s, which a restart from zero would not reach.
        OpenGame(saved);
        Assert.Equal(Interaction, Game.current.currentResearch);
        // With the reload's 60 frames added, 3 s of 4 s gives 0.75.
        Assert.InRange(Game.current.researchProgress[Interaction], 0.7f, 0.8f);
        // The last 1 s, plus 10 frames of margin, finishes the research.
        Loop.RunFrames(30 + 10);
        Assert.Equal(1, Game.current.researchLevels[Interaction]);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ACompletedResearchShowsItsPanelAndUnlocksItsFollower()
    {
        ResearchPanel panel = OpenGame(null);
        Inventory.instance.AddItem(ItemType.Science, 20, false);
        ClickResearch(panel, ResearchType.Jetpack_Duration);
        Assert.Equal((int)ResearchType.Jetpack_Duration, Game.current.currentResearch);

        // The frame count follows the manager's duration at 30 frames a second, plus 15 frames of
        // margin, so it stays right if that duration changes.
        Loop.RunFrames((int)(Toolbox.instance.researchManager.duration * 30) + 15);
        Assert.Equal(1, Game.current.researchLevels[(int)ResearchType.Jetpack_Duration]);
        // Completion both opens the research-complete panel and unlocks the research that needed
        // this one.
        Assert.True(Toolbox.instance.researchManager.researchCompletePanel.isOpen);
        Assert.False(panel.getButton(ResearchType.Jetpack_Fuel_Duration).isLocked);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TypingPartOfAResearchsNameInTheSearchFieldFadesTheOthers()
    {
        ResearchPanel panel = OpenGame(null);
        TMPro.TMP_InputField field = panel.GetComponentInChildren<SearchResearch>().inputField;

        // The text takes effect with no frame run, and its case is not matched: matching buttons
        // stay at full alpha, the rest fade to 0.05, and an empty text restores them all.
        field.text = "jetpack";
        Assert.Equal(1f, panel.getButton(ResearchType.Jetpack_Duration).canvasGroup.alpha);
        Assert.Equal(1f, panel.getButton(ResearchType.Jetpack_Fuel_Duration).canvasGroup.alpha);
        Assert.Equal(0.05f, panel.getButton(ResearchType.Interaction_Distance).canvasGroup.alpha);
        field.text = "";
        Assert.Equal(1f, panel.getButton(ResearchType.Interaction_Distance).canvasGroup.alpha);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void WorkingAtTheWorkshopOpensTheResearchPanel()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        // 10 Wood is given so the workshop can be placed at Vector3.right.
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        Assert.True(BuildingTests.PlaceBuilding(bm, BuildingType.Workshop, Vector3.right));
        Loop.RunFrames(2);

        bm.SelectBuilding(bm.GetBuildingAtPositionImproved(Vector3.right));
        Loop.RunFrames(2);
        InfoPanel info = Toolbox.instance.infoPanel;
        // Selecting the built workshop shows the info panel's interact button, whose click starts
        // the work that opens the research panel.
        Assert.True(info.interactButton.gameObject.activeSelf);
        info.interactButton.onClick.Invoke();
        Loop.RunFrames(30);
        Assert.True(Toolbox.instance.researchPanelContainer.isOpen);
        // Closing the panel lets the workshop go and puts the camera back.
        Toolbox.instance.researchPanelContainer.close();
        Assert.False(Toolbox.instance.player.character.isInteracting);
        TestScenes.AssertNoException();
    }
}
