// The start's festivals: fireworks, the sky lantern rewards and the moon bunny island with its party (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static GameObject partySettlerPrefab;

    /// <summary>A dancer of the moon party: a settler's plain rig, one of whose models shows.</summary>
    static GameObject PartySettlerPrefab()
    {
        if (partySettlerPrefab != null) return partySettlerPrefab;
        var k = new SceneKit(isPrefab: true);
        partySettlerPrefab = k.Root("SettlerSimple");
        k.Add<Animator>(partySettlerPrefab);
        k.Add<RigController>(partySettlerPrefab);
        GameObject models = k.Go("Models", partySettlerPrefab);
        k.Add<ActivateRandomChild>(models);
        k.Go("Model (0)", models);
        k.Wake();
        return partySettlerPrefab;
    }

    /// <summary>The game scene's festivals: the fireworks and their panel, the sky lantern rewards, the moon bunny island and its party.</summary>
    static void FestivalsScene(SceneKit k, Toolbox tb, GameObject canvas)
    {
        Fireworks fireworks = k.Add<Fireworks>(k.Root("Fireworks"));
        k.Slots(fireworks, "!activatableObj", "camFocus", "targetMoveScript");
        fireworks.targetMoveScript.enabled = false;
        FireworksPanel panel = fireworks.fireworksPanel = k.New<FireworksPanel>("FireworksPanel", canvas);
        panel.popup = k.Ui("Popup", panel.gameObject, active: false);
        panel.launchAgainBtn = k.Button("LaunchAgainBtn", panel.popup);
        panel.closeBtn = k.Button("CloseBtn", panel.popup);

        // The sky lantern rewards: a panel of ten reward buttons, one for each five lanterns released.
        SkyLanternUIContainer lanterns = tb.uiManager.skyLanternUIContainer = k.New<SkyLanternUIContainer>("SkyLanternUIContainer", tb.uiManager.gameObject);
        SkyLanternUI ui = lanterns.popup = k.New<SkyLanternUI>("SkyLanternUI", lanterns.gameObject, active: false);
        k.Slots(ui, "rewardBtnGroup", "selectionGlow", "!newRecipeUnlockedPopup", "recipeTooltip");
        ui.claimRewardBtn = k.Button("ClaimRewardBtn", ui.gameObject);
        ui.closeBtn = k.Button("CloseBtn", ui.gameObject);
        for (int i = 0; i < 10; i++)
        {
            LanternRewardButton reward = k.New<LanternRewardButton>("LanternRewardButton (" + i + ")", ui.rewardBtnGroup.gameObject);
            reward.button = k.Add<Button>(reward.gameObject);
            k.Slots(reward, "popupScript");
        }

        // The moon bunny island: the cells of its moon pit and moonforge (which it builds itself), its bunnies, the lanterns in its sky and the moon pit's party.
        foreach (Vector3 cell in new[] { new Vector3(4, 2, -67), new Vector3(4, 3, -80) })
            k.New<GridButton>("Grid (moon)", tb.buildingManager.gridGroups).transform.position = cell;
        MoonBunnyIsland island = k.Add<MoonBunnyIsland>(k.Root("MoonBunnyIsland"));
        k.Slots(island, "lanternLoverBunny", "partyBunny", "moonBunnyGuard", "moonBunnyStarSign", "!giftBubble", "!giftParticleSystem", "lanternPS");
        k.Slots(island.moonforgeCinematic = k.New<MoonforgeCinematic>("MoonforgeCinematic", island.gameObject), "!starSignTimeline");
        island.moonforgeCinematic.starSignTimeline.playableAsset = ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>();
        k.Add<OnClickedNPC>(island.lanternLoverBunny).npcType = OnClickedNPC.NPCType.LaternLoverBunny;
        k.Add<OnClickedNPC>(island.partyBunny).npcType = OnClickedNPC.NPCType.PartyBunny;
        k.Add<OnClickedNPC>(island.moonBunnyGuard).npcType = OnClickedNPC.NPCType.BunnyForgeGuard;
        MoonParty party = island.moonParty = k.New<MoonParty>("MoonParty", island.gameObject);
        party.settlerSimplePrefab = PartySettlerPrefab();
        k.Slots(party, "settlerPositionGroup", "moonPitCenterRotateScript", "!vcam");
        party.moonPitCenterRotateScript.enabled = false;
        for (int i = 0; i < 8; i++) k.Go("SettlerPosition (" + i + ")", party.settlerPositionGroup.gameObject);
        party.objsToHideWhenDancing = new[] { island.partyBunny };
    }
}
