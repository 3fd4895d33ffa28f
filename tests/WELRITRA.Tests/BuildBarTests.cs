// Tests of building through the build bar and the info panel in the start's game scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BuildBarTests
{
    /// <summary>
    /// Loads the game scene and adds the given wood to the inventory, so each test starts from a
    /// known amount to check spending against. Returns the scene's BuildingManager singleton.
    /// </summary>
    static BuildingManager StartGame(int wood)
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, wood, false);
        return BuildingManager.instance;
    }

    /// <summary>
    /// Read fresh on each use, so an assertion sees the count after the latest build or upgrade.
    /// </summary>
    static int Wood => Inventory.instance.getItemCount(ItemType.Wood);

    /// <summary>What the player does: building mode for the type, then a click on the cell.</summary>
    internal static BuildingScript Place(BuildingManager bm, BuildingType type, GridButton cell)
    {
        // Building mode is left after the click, so the next Place or selection starts outside it.
        // The cell's building is returned, and it is null if nothing was placed there.
        bm.buildingToBuild = bm.GetBuildingData(type);
        bm.enterBuildingMode();
        cell.ClickedButton();
        bm.ExitBuildingMode();
        return cell.building;
    }

    [Fact]
    public void BuildBarButtonAndDeckCellPlaceTheBuilding()
    {
        BuildingManager bm = StartGame(10);
        BuildingButtons bar = bm.buildingButtons;
        // Tab 0 is opened first because the bar's button pool shows only the current tab's
        // buildings.
        bar.tabButtons[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Only active buttons are searched, so a hidden pooled button that still holds the
        // Storage_Box type cannot be picked.
        BuildingButton box = Array.Find(bar.buildingButtons, b => b.gameObject.activeSelf && b.buildingType == BuildingType.Storage_Box);
        box.button.onClick.Invoke();
        Assert.True(bm.inBuildingMode);

        // The click goes through the input path at the cell's position rather than calling
        // ClickedButton, and it must land on gridButtons[1].
        TestScenes.MouseClick(bm.gridButtons[1].transform.position);

        Assert.Equal(BuildingType.Storage_Box, bm.gridButtons[1].building.buildingType);
        // The test starts with 10 wood and ends at 0, so the box is expected to cost exactly those
        // 10.
        Assert.Equal(0, Wood);
    }

    [Fact]
    public void UpgradeButtonPaysAndRaisesTheLevelOnce()
    {
        BuildingManager bm = StartGame(25);
        BuildingScript mattress = Place(bm, BuildingType.Mattress, bm.gridButtons[1]);
        bm.SelectBuilding(mattress);

        // The second click comes before any frame has run, and it must not upgrade or pay again.
        // After two frames the level is 1 and the button is no longer interactable.
        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Loop.RunFrames(2);

        Assert.Equal(1, mattress.level);
        // 25 wood minus the mattress and one upgrade leaves 5; a second payment would leave less.
        Assert.Equal(5, Wood);
        Assert.False(Toolbox.instance.infoPanel.upgradeButton.interactable);
    }

    [Fact]
    public void EveryTabOpensWithItsBuildingsLockedWhereResearchSays()
    {
        BuildingButtons bar = StartGame(0).buildingButtons;
        // Every tab but the last is checked, because the loop stops at Length - 1.
        for (int tab = 0; tab < bar.tabButtons.Length - 1; tab++)
        {
            bar.tabButtons[tab].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(tab, bar.currentTab);
            BuildingType[] order = bar.GetButtonOrder(tab);
            for (int i = 0; i < bar.buildingButtons.Length; i++)
            {
                BuildingButton b = bar.buildingButtons[i];
                // The same buttons serve every tab. Exactly the first order.Length of them are
                // active, and the rest are hidden.
                Assert.Equal(i < order.Length, b.gameObject.activeSelf);
                if (i >= order.Length) continue;
                Assert.Equal(order[i], b.buildingData.buildingType);
                // A shown button's lock state must match what the research manager reports for its
                // building type.
                Assert.Equal(Toolbox.instance.researchManager.CheckIfBuildingLocked(order[i]), b.isLocked);
            }
        }
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AnUpgradedBoxIsMovedAfterAKewiNestStandsAndSavedAtItsNewCell()
    {
        BuildingManager bm = StartGame(30);
        GridButton from = bm.gridButtons[1], to = bm.gridButtons[2];
        BuildingScript box = Place(bm, BuildingType.Storage_Box, from);
        bm.SelectBuilding(box);
        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Assert.Equal(1, box.level);
        // 30 wood minus the box and its upgrade leaves 10, so the two together cost 20.
        Assert.Equal(10, Wood);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Kewi_Nest);
        bm.enterBuildingMode();
        // The nest goes one unit to the right of the first ore patch, and the call must report
        // that it was placed.
        Assert.True(bm.tryToBuildSelectedBuildingHere(Game.positionOfFirstOrePatch + Vector3.right));
        Loop.RunFrames(3);
        // After three frames one Kewi bird must exist, so the move below happens with the nest
        // standing and its bird counted.
        Assert.Equal(1, BirdManager.GetBirdManager(CharacterType.Kewi).birdCount);

        bm.SelectBuilding(box);
        Assert.True(Toolbox.instance.infoPanel.isOpen);
        // The move starts from the info panel's button, and the click on the target cell completes
        // it.
        Toolbox.instance.infoPanel.moveButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        to.ClickedButton();
        Loop.RunFrames(2);

        Assert.Same(box, to.building);
        Assert.Null(from.building);
        // Save entries are matched by the cell's x rounded to an int. The box must be saved at the
        // new cell, still at level 1, and no box entry may remain at the old cell.
        Assert.Contains(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.level == 1 && d.xPos == Mathf.RoundToInt(to.transform.position.x));
        Assert.DoesNotContain(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.xPos == Mathf.RoundToInt(from.transform.position.x));
        TestScenes.AssertNoException();
    }

    /// <summary>The player's way: the first tab, the building's button there, then the cell's button.</summary>
    static BuildingScript BuildFromFirstTab(BuildingManager bm, BuildingType type, GridButton cell)
    {
        BuildingButtons bar = bm.buildingButtons;
        // Tab 0 is clicked only when another tab is current, so a later call in the same test
        // leaves the open first tab as it is.
        if (bar.currentTab != 0) bar.tabButtons[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Array.Find(bar.buildingButtons, b => b.gameObject.activeSelf && b.buildingType == type).button.onClick.Invoke();
        // The cell is clicked through its UI Button's onClick rather than by calling
        // ClickedButton.
        cell.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        bm.ExitBuildingMode();
        // Two frames run before the cell's building is read back, so the new building's first
        // frames have already happened.
        Loop.RunFrames(2);
        return cell.building;
    }

    /// <summary>
    /// First throws if no grid button stands at that position, which fails the test.
    /// </summary>
    static GridButton Cell(BuildingManager bm, Vector3 at) => bm.gridButtons.First(g => g.transform.position == at);

    /// <summary>
    /// Picks the first empty cell whose island is not 0. First throws if every such cell is taken.
    /// </summary>
    static GridButton FreeCellOnAnotherIsland(BuildingManager bm) => bm.gridButtons.First(g => g.island != 0 && g.building == null);

    [Fact]
    public void TheFirstTabShowsAButtonForEachOfItsBuildingsPastTheTenth()
    {
        BuildingManager bm = StartGame(10);
        BuildingButtons bar = bm.buildingButtons;
        bar.tabButtons[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        BuildingType[] order = bar.GetButtonOrder(0);
        // The active buttons, in order, must equal the tab's whole order, including entries past
        // the tenth.
        Assert.Equal(order, bar.buildingButtons.Where(b => b.gameObject.activeSelf).Select(b => b.buildingType));

        // The landing pad, past the tenth place, is built by its button and a click on a deck cell.
        Assert.True(Array.IndexOf(order, BuildingType.Landing_Pad) >= 10);
        Array.Find(bar.buildingButtons, b => b.gameObject.activeSelf && b.buildingType == BuildingType.Landing_Pad).button.onClick.Invoke();
        // A click at (1, 0, 0) must reach the same cell that Cell finds at that point.
        TestScenes.MouseClick(new Vector3(1, 0, 0));

        Assert.Equal(BuildingType.Landing_Pad, Cell(bm, new Vector3(1, 0, 0)).building.buildingType);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheHumanCannonLaunchesThePlayerOntoTheLandingPadAndRefusesOneTooNear()
    {
        BuildingManager bm = StartGame(30);
        Toolbox tb = Toolbox.instance;
        // The player owns the rowboat and holds the launch's gunpowder.
        Game.current.boatsOwned[0] = 1;
        // Two units of the cannon's cost item are added, on top of the 30 wood from StartGame.
        Inventory.instance.AddItem(HumanCannon.ITEM_COST, 2, false);
        // The near pad is built first, at (-1, 0, 0), and then the cannon at (1, 0, 0). The cannon
        // is expected to take the pad already standing as its target.
        BuildingScript near = BuildFromFirstTab(bm, BuildingType.Landing_Pad, Cell(bm, new Vector3(-1, 0, 0)));
        BuildingScript cannon = BuildFromFirstTab(bm, BuildingType.Human_Cannon, Cell(bm, new Vector3(1, 0, 0)));
        HumanCannon hc = cannon.GetComponent<HumanCannon>();
        Assert.Same(near.GetComponent<LandingPad>(), hc.landingPadTarget);

        // The pad beside it is too near: the launch is refused.
        TestScenes.MouseClick(cannon.transform.position);
        Assert.Same(cannon, bm.selectedBuilding);
        // The special button asks for a launch at the current target. With that pad two units
        // away, the character must not enter the cannon, and the message must give the reason.
        tb.infoPanel.specialButton.onClick.Invoke();
        Loop.RunFrames(2);
        Assert.False(tb.player.character.isUsingHumanCannon);
        Assert.Equal("Landing pad is too near to the cannon", MessageScript.instance.messageText.text);

        // A pad on another island, picked in the cannon's panel, and launched to.
        BuildingScript far = BuildFromFirstTab(bm, BuildingType.Landing_Pad, FreeCellOnAnotherIsland(bm));
        TestScenes.MouseClick(cannon.transform.position);
        // Single fails unless the cannon's panel lists exactly one row for the far pad.
        LandingPadButton row = tb.uiManager.humanCannonUi.buttons.Single(b => b.landingPad.bs == far);
        row.launchButton.onClick.Invoke();
        Assert.True(tb.player.character.isUsingHumanCannon);
        // Runs up to 30 * 20 = 600 steps until the flight ends. If it never ends, the position
        // check below fails instead.
        Program.RunUntil(() => !tb.player.character.isUsingHumanCannon, 30 * 20);

        // The player must land within 0.1 of the far pad, and the game's current island must
        // become that pad's island.
        Assert.True(Vector3.Distance(tb.player.transform.position, far.transform.position) < 0.1f, tb.player.transform.position.ToString());
        Assert.Equal(far.island, Game.current.currentIsland);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ATeleporterOnAnotherIslandLinksWithTheHomeOne()
    {
        BuildingManager bm = StartGame(0);
        BuildingScript home = BuildFromFirstTab(bm, BuildingType.Teleporter, Cell(bm, new Vector3(1, 0, 0)));
        // A teleporter standing alone has no links yet.
        Assert.Empty(home.teleporter.offMeshLinks);

        BuildingScript away = BuildFromFirstTab(bm, BuildingType.Teleporter, FreeCellOnAnotherIsland(bm));

        // Building a second teleporter on another island gives the home one exactly one link. The
        // link starts at the home teleporter and ends at the new one's transform.
        TeleporterOffMeshLink link = Assert.Single(home.teleporter.offMeshLinks);
        Assert.Same(away.transform, link.offMeshLink.endTransform);
        Assert.Same(home.teleporter, link.island0_startTeleporter);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheSubmarinesButtonStandsByItAndTakesThePlayerDown()
    {
        BuildingManager bm = StartGame(0);
        Toolbox tb = Toolbox.instance;
        // The submarine is built directly rather than through the bar. Its button is looked up
        // with inactive children included, because it may be hidden.
        tb.underwater.BuildSubmarineForFirstTime();
        Loop.RunFrames(2);
        TakeSubmarineInteractButton take = tb.underwater.submarine.GetComponentInChildren<TakeSubmarineInteractButton>(true);
        // The player walks up to the submarine and away: its button shows and hides.
        tb.player.character.Teleport(tb.underwater.submarine.transform.position);
        // Two frames after each teleport let the button react to the player's new distance.
        Loop.RunFrames(2);
        Assert.True(take.gameObject.activeInHierarchy);
        tb.player.character.Teleport(Vector3.zero);
        Loop.RunFrames(2);
        Assert.False(take.gameObject.activeInHierarchy);

        // Back by it, the first click asks (dialog 18) and yes plays the submarine's cinematic; after it a click dives.
        tb.player.character.Teleport(tb.underwater.submarine.transform.position);
        Loop.RunFrames(2);
        take.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Dialog.instance.isOpen && Dialog.instance.index == 18);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(2);
        // Waits up to 600 steps for the cinematic to end, and fails if it is still playing then.
        Assert.True(Program.RunUntil(() => !tb.submarineCinematic.isPlayingCinematic, 30 * 20));
        take.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Loop.RunFrames(3);

        // The dive is checked by the underwater flag and the player standing below y = -5.
        Assert.True(tb.underwater.isUnderwater && tb.player.transform.position.y < -5);
        TestScenes.AssertNoException();
    }
}
