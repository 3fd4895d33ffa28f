// Tests of the save panel: loading a slot, sorting, the lost saves' slots, moving a save as a string, and the time-lapse of a save.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class SavePanelTests : System.IDisposable
{
    /// <summary>Deletes the saves a test made, so that the next test starts with none, as a first launch does.</summary>
    public void Dispose()
    {
        // xUnit makes a new instance for each test and disposes it afterwards, so every test ends
        // with the panel closed, the save files deleted and the list emptied.
        Panel.Close();
        foreach (Game g in SaveLoad.savedGames) ReadWriteTextFile.Delete(g.fileName);
        SaveLoad.savedGames.Clear();
    }

    /// <summary>
    /// The property reads the canvas anew on every use, so it finds the save panel again after a
    /// test loads another scene.
    /// </summary>
    static SavefileManager Panel => CanvasGlobal.instance.savefileManager;

    /// <summary>
    /// Invokes the click handlers directly, then runs frames (2 by default) for the panel to react.
    /// </summary>
    static void Click(UnityEngine.UI.Button button, int frames = 2)
    {
        button.onClick.Invoke();
        Loop.RunFrames(frames);
    }

    /// <summary>Types a name in the save panel and saves (a slot named as a save already is overwritten after the popup).</summary>
    static void SaveAs(string name)
    {
        Panel.OpenSavePanel();
        Loop.RunFrames(1);
        Panel.inputField.text = name;
        Click(Panel.saveButton);
    }

    /// <summary>
    /// First throws if no button holds the name; the 15 frames let the selection take effect before
    /// the next click.
    /// </summary>
    static void Select(string name) => Click(Panel.savefileButtons.First(b => b.fileName == name).GetComponent<UnityEngine.UI.Button>(), 15);

    [Fact]
    public void LoadingASlotReloadsTheGameSceneWithThatSlotsItems()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        // Slot1 holds 7 Wood and Slot2 holds 12, since the 5 are added on top; loading Slot1 must
        // bring back 7.
        Inventory.instance.AddItem(ItemType.Wood, 7);
        SaveAs("Slot1");
        Inventory.instance.AddItem(ItemType.Wood, 5);
        SaveAs("Slot2");
        // The old Toolbox is kept so the wait below can tell when the reloaded scene's own Toolbox
        // has started.
        Toolbox before = Toolbox.instance;

        Panel.OpenLoadPanel();
        Loop.RunFrames(1);
        // Every save must have a button that carries its game.
        Assert.Equal(SaveLoad.savedGames.Count, Panel.savefileButtons.Count(b => b.game != null));
        Select("Slot1");
        Click(Panel.loadButton);
        Assert.True(Program.RunUntil(() => Toolbox.instance != before && Toolbox.instance != null && Toolbox.instance.hasStarted, 3000));

        // The loaded game is the selected slot, not the last one saved.
        Assert.Equal("Slot1", Game.current.fileName);
        Assert.Equal(7, Inventory.instance.getItemCount(ItemType.Wood));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheSavesSortByNameAndByDateAndLostSavesOpenTheirSlots()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        SaveAs("Bravo");
        SaveAs("Alpha");
        Panel.OpenLoadPanel();
        Loop.RunFrames(1);
        SortSavefiles[] sorts = Panel.GetComponentsInChildren<SortSavefiles>();
        // Only filled buttons named Alpha or Bravo are listed, in their shown order.
        string Order() => string.Join(",", Panel.savefileButtons.Where(b => b.game != null && (b.fileName == "Alpha" || b.fileName == "Bravo")).Select(b => b.fileName));

        // Each button's first click sorts from the end (Z to A, newest first), the next turns the order.
        UnityEngine.UI.Button byName = sorts.First(s => s.fileSortType == SortSavefiles.FileSortType.Alphabetically).button;
        Click(byName);
        Assert.Equal("Bravo,Alpha", Order());
        Click(byName);
        Assert.Equal("Alpha,Bravo", Order());
        UnityEngine.UI.Button byDate = sorts.First(s => s.fileSortType == SortSavefiles.FileSortType.Date).button;
        // Bravo was saved first, so newest first gives Alpha,Bravo and the second click gives
        // Bravo,Alpha.
        Click(byDate);
        Assert.Equal("Alpha,Bravo", Order());
        Click(byDate);
        Assert.Equal("Bravo,Alpha", Order());

        // The lost-saves button closes the save panel and opens the PlayerPref slots panel in its
        // place.
        Click(Panel.lostSaveButton);
        Assert.False(Panel.isOpen);
        Assert.True(PlayerPrefSaveSlots.instance.panel.activeInHierarchy);
        PlayerPrefSaveSlots.instance.Close();
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AnExportedSaveImportsUnderANewNameAndAStringThatIsNoSaveIsRefused()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        SaveAs("Moved");
        Select("Moved");
        // Export puts the selected save on the system clipboard as a string, and import reads that
        // string back and stores it as ImportedSave.
        Click(Panel.exportButton.GetComponent<UnityEngine.UI.Button>());
        Click(Panel.importButton.GetComponent<UnityEngine.UI.Button>());
        Assert.Equal("Moved", SaveLoad.GetGameFromString<Game>(GUIUtility.systemCopyBuffer).fileName);
        Assert.Contains(SaveLoad.savedGames, g => g.fileName == "ImportedSave");

        int count = SaveLoad.savedGames.Count;
        // A clipboard string that is no save opens a popup and adds nothing.
        GUIUtility.systemCopyBuffer = "no save";
        Click(Panel.importButton.GetComponent<UnityEngine.UI.Button>());
        Assert.True(PopupBox.instance.isOpen);
        Assert.Equal(count, SaveLoad.savedGames.Count);
        PopupBox.instance.ForceClosePopup();
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheTimeLapseOfASaveRebuildsItsBaseToTheEnd()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        // A Storage_Box is built at Vector3.right with the 10 Wood, so the save has a building to
        // replay.
        BuildingManager.instance.buildingToBuild = BuildingManager.instance.GetBuildingData(BuildingType.Storage_Box);
        BuildingManager.instance.enterBuildingMode();
        Assert.True(BuildingManager.instance.tryToBuildSelectedBuildingHere(Vector3.right));
        Loop.RunFrames(2);
        SaveAs("Lapse");
        Game saved = SaveLoad.savedGames.First(g => g.fileName == "Lapse");

        // The main menu's own save panel starts the time-lapse; 30 * 10 frames give the replay 10
        // s to run to its end.
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        Panel.OpenLoadPanel();
        Loop.RunFrames(1);
        Select("Lapse");
        Click(Panel.timeLapseButton, 30 * 10);

        BuildPlayerBase replay = Object.FindObjectOfType<BuildPlayerBase>();
        Assert.Equal("BuildPlayerBaseScene", SceneManager.GetActiveScene().name);
        // Every saved building with a y position between -5 and 5 must be rebuilt, inactive ones
        // counted too.
        Assert.Equal(saved.buildingSaveDatas.Count(b => b.yPosition > -5 && b.yPosition < 5), replay.GetComponentsInChildren<BuildingScript>(true).Length);
        Assert.Contains(replay.GetComponentsInChildren<BuildingScript>(true), b => b.data.buildingType == BuildingType.Storage_Box);
        // The replay's end sets the sun back to its speed.
        Assert.Equal(1f, replay.sun.speed);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AfterASaveIsDeletedTheArrowKeysWrapOverTheSavesLeft()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        SaveAs("Kept");
        SaveAs("Gone");
        Panel.OpenLoadPanel();
        Loop.RunFrames(1);
        Select("Gone");
        Click(Panel.deleteButton);
        // button0 confirms the delete in the popup.
        PopupBox.instance.button0.onClick.Invoke();
        Loop.RunFrames(1);
        // Deleting empties a button rather than removing it, so there are more buttons than saves.
        Assert.True(Panel.savefileButtons.Count > Panel.savefileButtons.Count(b => b.game != null));

        // Up selects the first save; up again wraps to the last save left, not to the emptied button.
        for (int i = 0; i < 2; i++)
        {
            // A frame after the press and another after the release make each pass a fresh
            // key-down.
            Input.PressKey(KeyCode.UpArrow);
            Loop.RunFrames(1);
            Input.ReleaseKey(KeyCode.UpArrow);
            Loop.RunFrames(1);
        }
        Assert.NotNull(Panel.selectedSavefileButton.game);
        TestScenes.AssertNoException();
    }
}
