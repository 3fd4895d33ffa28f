// The start's game scene, its missions and endings part: the scavenging tent's raid panel, the rocket, and the ending scenes (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static RaidUI raidUI;

    /// <summary>The raid panel's container, which the scavenging tent opens when selected.</summary>
    static void Missions(SceneKit k, GameObject canvas)
    {
        k.New<RaidUIContainer>("RaidUIContainer", canvas).uiPrefab = RaidUIPrefab();
    }

    /// <summary>The raid panel: a button for each mission, the mission's rewards and costs, and the start button.</summary>
    static RaidUI RaidUIPrefab()
    {
        if (raidUI != null) return raidUI;
        var k = new SceneKit(isPrefab: true);
        RaidUI ui = raidUI = k.Add<RaidUI>(k.Root("RaidUI"));
        k.Slots(ui, "missionPanel", "displayRewards", "displayCosts", "startMissionBtn", "assignCharactersBtn");
        ui.displayRewards.isReward = true;
        CostSlots(k, ui.displayRewards, 4);
        CostSlots(k, ui.displayCosts, 2);
        ui.scavengingPostData = buildings.Find(b => b.buildingType == BuildingType.Scavenging_Tent);
        GameObject missions = k.Go("Missions", ui.gameObject);
        for (int i = 0; i < 5; i++) k.Add<MissionButton>(k.Button("MissionButton (" + i + ")", missions).gameObject);
        k.Wake();
        return ui;
    }

    /// <summary>The item slots a cost display fills, each with its icon, count and tooltip.</summary>
    static void CostSlots(SceneKit k, DisplayCosts display, int count)
    {
        for (int i = 0; i < count; i++)
            k.Slots(k.New<ItemSlot>("ItemSlot (" + i + ")", display.gameObject), "button", "icon", "countText", "popupScript");
    }
}
