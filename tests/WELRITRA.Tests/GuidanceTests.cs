// Tests of the guidance in the game scene the start builds: objectives and their pins, tips, guidebook, logbook.
using System.Linq;
using UnityEngine;
using Xunit;
using Input = UnityEngine.Input;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

/// <summary>
/// Each test loads a fresh game scene and drives the UI through buttons, key presses and frame
/// runs, then checks that no exception was logged.
/// </summary>
public class GuidanceTests
{
    [Fact]
    public void TheMainChainIsPinnedATipShowsAndAFourthPinIsRefused()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        ObjectivesManager om = Toolbox.instance.objectivesManager;
        // A new game starts with the main chain (index 0) pinned and tip 0 shown.
        Assert.Contains(om.pinnedObjectivesPanels, p => p.isOpen && p.index == 0);
        Assert.Contains(Toolbox.instance.notificationManager.notificationPanels, n => n.isActiveAndEnabled && n.index == 0);

        // Chains 1, 2 and 3 are activated and pinned in turn. Chain 0 is already pinned, so
        // pinning chain 3 would make a fourth pin.
        foreach (int chain in new[] { 1, 2, 3 })
        {
            om.ActivateQuestline(chain);
            om.objectivesPanels.First(p => p.index == chain).pinButton.onClick.Invoke();
        }
        // The pins keep the order they were made in, and chain 3 is left out.
        Assert.Equal(new[] { 0, 1, 2 }, om.pinnedObjectivesPanels.Select(p => p.index));
        Assert.False(om.objectivesPanels.First(p => p.index == 3).isPinned);
        Assert.StartsWith("Cannot pin more than 3", MessageScript.instance.messageText.text);

        // The objective's own button opens its guidebook page.
        om.objectivesPanels[0].objectiveButton.onClick.Invoke();
        Assert.True(Toolbox.instance.guidebook.isOpen);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ClickingATipOpensItsGuidebookPageAndClosesTheTip()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        // Clicking the image of tip 0 must open guidebook page 0, matched by its title, and must
        // remove index 0 from the game's active guidebook indexes.
        Notification tip = Toolbox.instance.notificationManager.notificationPanels.First(n => n.isActiveAndEnabled && n.index == 0);
        tip.image.onClick.Invoke();
        Assert.True(Toolbox.instance.guidebook.isOpen);
        Assert.Equal(LoadGuidebookStrings.GetTitle(0), Toolbox.instance.guidebook.guidebookUi.titleText.text);
        Assert.False(tip.gameObject.activeSelf || Game.current.guidebookActiveIndexes.Contains(0));
        TestScenes.AssertNoException();
    }

    /// <summary>
    /// Holds the key for the given number of frames, then releases it and runs one more frame so
    /// the release is processed before the caller asserts.
    /// </summary>
    static void Press(KeyCode key, int frames)
    {
        Input.PressKey(key);
        Loop.RunFrames(frames);
        Input.ReleaseKey(key);
        Loop.RunFrames(1);
    }

    [Fact]
    public void WalkingThenOrbitingTheCameraCompleteTheFirstTwoSteps()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        ObjectivesPanel main = Toolbox.instance.objectivesManager.objectivesPanels[0];
        // W, A and S, each held for one frame, count three of the four movement keys, giving
        // "3/4". D completes the step and moves the main chain on to objective 5.
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.A, KeyCode.S })
            Press(key, 1);
        Assert.Equal("3/4", main.progressText.text);
        Press(KeyCode.D, 1);
        Assert.Equal(5, main.currentObjective.uniqueId);
        Loop.RunFrames(30);
        Assert.Equal(1, Game.current.objectivesCompletedArray[0]); // the camera has not moved
        // Holding LeftBracket for 30 frames orbits the camera. That completes the second step and
        // moves the chain on to objective 4.
        Press(KeyCode.LeftBracket, 30);
        Assert.Equal(2, Game.current.objectivesCompletedArray[0]);
        Assert.Equal(4, main.currentObjective.uniqueId);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheLogbookKeepsEachMessage()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        // Each chat message becomes a logbook entry, with the newest listed first. EndsWith allows
        // for text placed before the message.
        Chat.instance.displayMessage("Robin found a plank");
        Chat.instance.displayMessage("A trader arrived");
        string[] shown = UIManager.instance.logbook.logEntries.Where(e => e.gameObject.activeSelf).Select(e => e.text.text).ToArray();
        Assert.Equal(2, shown.Length);
        Assert.EndsWith("A trader arrived", shown[0]);

        // The keys of the logbook, the guidebook and the journal open and close them.
        Press(SaveLoad.shortcutKeys.logbookKey, 1);
        Assert.False(UIManager.instance.logbook.isOpen);
        Press(SaveLoad.shortcutKeys.guidebook, 1);
        Assert.True(Toolbox.instance.guidebook.isOpen);
        Press(SaveLoad.shortcutKeys.guidebook, 1);
        Assert.False(Toolbox.instance.guidebook.isOpen);
        Press(SaveLoad.shortcutKeys.journalKey, 1);
        // The journal key opens the menu panel on tab 1, which holds a JournalPanel.
        Assert.True(Toolbox.instance.menuPanelContainer.menuPanel.IsTabOpen(1) && Toolbox.instance.menuPanelContainer.isOpen);
        Assert.NotEmpty(Object.FindObjectsOfType<JournalPanel>());
        TestScenes.AssertNoException();
        // What leaving the game scene does: the menu panel gives the global settings panel back.
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
    }

    /// <summary>
    /// Returns the active tip with this index, or null when none is shown, so a test can assert
    /// that a tip is gone.
    /// </summary>
    static Notification ShownTip(int index) =>
        Toolbox.instance.notificationManager.notificationPanels.FirstOrDefault(n => n.isActiveAndEnabled && n.index == index);

    /// <summary>
    /// Saves with the same two calls the game uses, then continues the latest save from the main
    /// menu and runs two frames in the continued scene.
    /// </summary>
    static void SaveAndContinue()
    {
        SaveGame.DoSaveOperations();
        SaveLoad.Save();
        TestScenes.ContinueTheLatestSave();
        Loop.RunFrames(2);
    }

    [Fact]
    public void ATipLeftOpenShowsAgainInTheContinuedGameAndStaysClosedOnceClosed()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Assert.NotNull(ShownTip(0));

        // The tip is still open when the game is saved: the continued game shows it again.
        SaveAndContinue();
        Notification tip = ShownTip(0);
        Assert.NotNull(tip);

        // The player closes it; the game continued after that shows it no more.
        tip.closeButton.onClick.Invoke();
        SaveAndContinue();
        Assert.Null(ShownTip(0));
        // Closing the tip also removed index 0 from the game's active guidebook indexes, and this
        // state survived the save.
        Assert.DoesNotContain(0, Game.current.guidebookActiveIndexes);
        TestScenes.AssertNoException();
        // The save files are deleted and the list is cleared, so a later ContinueTheLatestSave
        // cannot pick up this test's save.
        foreach (Game g in SaveLoad.savedGames) ReadWriteTextFile.Delete(g.fileName);
        SaveLoad.savedGames.Clear();
    }

    [Fact]
    public void WithoutLocalizationTheGuidebookPagesWithoutEnglishTextKeepNoOtherPagesText()
    {
        // useLocalization is static, so the finally block restores it to true even when an
        // assertion fails, leaving later tests localized.
        Game.useLocalization = false;
        try
        {
            TestScenes.Load(Scenes.GAME_SCENE, null, 30);
            Press(SaveLoad.shortcutKeys.guidebook, 1);
            GuidebookUI ui = Toolbox.instance.guidebook.guidebookUi;
            // Page 10 carries the "Equipment" title. Pages 11 to 13 must not inherit it when they
            // have no English text of their own.
            Assert.Equal("Equipment", ui.GetGuidebookButton(10).title);
            foreach (int index in new[] { 11, 12, 13 })
                Assert.NotEqual("Equipment", ui.GetGuidebookButton(index).title);
            TestScenes.AssertNoException();
        }
        finally
        {
            Game.useLocalization = true;
        }
    }
}
