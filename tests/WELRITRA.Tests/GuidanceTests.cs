// Tests of the guidance in the game scene the start builds: objectives and their pins, tips, guidebook, logbook.
using System.Linq;
using UnityEngine;
using Xunit;

public class GuidanceTests
{
    [Fact]
    public void TheMainChainIsPinnedATipShowsAndAFourthPinIsRefused()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        ObjectivesManager om = Toolbox.instance.objectivesManager;
        Assert.Contains(om.pinnedObjectivesPanels, p => p.isOpen && p.index == 0);
        Assert.Contains(Toolbox.instance.notificationManager.notificationPanels, n => n.isActiveAndEnabled && n.index == 0);

        foreach (int chain in new[] { 1, 2, 3 })
        {
            om.ActivateQuestline(chain);
            om.objectivesPanels.First(p => p.index == chain).pinButton.onClick.Invoke();
        }
        Assert.Equal(new[] { 0, 1, 2 }, om.pinnedObjectivesPanels.Select(p => p.index));
        Assert.False(om.objectivesPanels.First(p => p.index == 3).isPinned);
        Assert.StartsWith("Cannot pin more than 3", MessageScript.instance.messageText.text);

        // The objective's own button opens its guidebook page.
        om.objectivesPanels[0].objectiveButton.onClick.Invoke();
        Assert.True(Toolbox.instance.guidebook.isOpen);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheLogbookKeepsEachMessage()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Chat.instance.displayMessage("Robin found a plank");
        Chat.instance.displayMessage("A trader arrived");
        string[] shown = UIManager.instance.logbook.logEntries.Where(e => e.gameObject.activeSelf).Select(e => e.text.text).ToArray();
        Assert.Equal(2, shown.Length);
        Assert.EndsWith("A trader arrived", shown[0]);
        TestScenes.AssertNoException();
    }
}
