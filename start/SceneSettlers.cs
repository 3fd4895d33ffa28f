// The start's settler parts of the game scene: the settler boats with their pier, and the fishing village's recruits (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static Boat settlerBoat;

    /// <summary>
    /// A settler's raft as BoatManager instantiates it (one for every kind of boat): the raft's props,
    /// which the boat turns on for its kind, its speech bubble and one settler's model.
    /// </summary>
    static Boat SettlerBoatPrefab()
    {
        if (settlerBoat != null) return settlerBoat;
        var k = new SceneKit(isPrefab: true);
        settlerBoat = BoatModel(k, k.Root("SettlerBoat"));
        k.Wake();
        return settlerBoat;
    }

    static Boat BoatModel(SceneKit k, GameObject root)
    {
        Boat boat = k.Add<Boat>(root);
        boat.boatType = Boat.BoatType.Settler;
        GameObject person = k.Go("Person", root);
        Character c = CharacterModel(k, person, true, false);
        c.awake = false;
        k.Own(c, "agent");
        boat.persons = new[] { person };
        k.Slots(boat, "speechButton", "onTriggerEnterActivateObject");
        boat.blackClockFill = k.New<Image>("BlackClockFill", k.Go("Clock", root));
        return boat;
    }

    /// <summary>Where settler boats come from, dock and sail off to.</summary>
    static void SettlerPier(SceneKit k, BoatManager bm)
    {
        bm.settlerBoatPrefabs = new GameObject[System.Enum.GetValues(typeof(SubBoatType)).Length];
        for (int i = 0; i < bm.settlerBoatPrefabs.Length; i++) bm.settlerBoatPrefabs[i] = SettlerBoatPrefab().gameObject;
        bm.spawnPoint = k.Go("SpawnPoint", bm.gameObject).transform;
        bm.spawnPoint.position = new Vector3(-20, 0, 0);
        bm.destinationPoint = k.Go("DestinationPoint", bm.gameObject).transform;
        bm.destinationPoint.position = new Vector3(-20, 0, 10);
        bm.dockPoints = new DockPoint[3];
        for (int i = 0; i < bm.dockPoints.Length; i++)
        {
            bm.dockPoints[i] = k.New<DockPoint>("DockPoint (" + i + ")", bm.gameObject);
            bm.dockPoints[i].transform.position = new Vector3(-10 - 2 * i, 0, 0);
        }
    }

    /// <summary>The settlers' notes on the canvas (a death, a fireworks show), and the fishing village's recruits.</summary>
    static void SettlerParts(SceneKit k, Toolbox tb, GameObject canvas)
    {
        SettlerNotes notes = k.New<SettlerNotes>("SettlerNotes", canvas);
        notes.noteGroup = k.Go("NoteGroup", notes.gameObject).transform;
        for (int i = 0; i < 4; i++) k.New<SettlerNote>("SettlerNote (" + i + ")", notes.noteGroup.gameObject);
        FishingVillage(k, tb, canvas);
    }

    /// <summary>
    /// The fishing village: its shack (a building that stands there from the start), the fishermen's boats with
    /// where they come from and dock, and the recruitment on the Toolbox (whose view carries its calls) with its panel.
    /// </summary>
    static void FishingVillage(SceneKit k, Toolbox tb, GameObject canvas)
    {
        GameObject village = k.Root("FishingVillage");
        village.transform.position = new Vector3(80, 0, 0);
        tb.fishingVillage = k.Add<FishingVillage>(village);
        BuildingScript shack = tb.fishingVillage.shack = k.New<BuildingScript>("Shanty_Shack", village);
        shack.data = buildings.Find(b => b.buildingType == BuildingType.Shanty_Shack);
        k.Add<BoxCollider>(k.Slots(shack, "buildingObj"));
        k.Add<BuiltByDefault>(shack.gameObject);
        k.Add<Photon.Pun.PhotonView>(tb.gameObject);
        FishingVillageRecruitment r = tb.uiManager.fishingVillageRecruitment = k.Add<FishingVillageRecruitment>(tb.gameObject);
        r.boats = new Boat[4];
        r.spawnPoints = new Transform[4];
        r.dockPoints = new DockPoint[4];
        for (int i = 0; i < 4; i++)
        {
            r.boats[i] = BoatModel(k, k.Go("FishingBoat (" + i + ")", village));
            r.boats[i].islandType = IslandType.Fishing_Village;
            r.spawnPoints[i] = k.Go("SpawnPoint (" + i + ")", village).transform;
            r.spawnPoints[i].position = new Vector3(100, 0, 3 * i);
            r.dockPoints[i] = k.New<DockPoint>("DockPoint (" + i + ")", village);
            r.dockPoints[i].transform.position = new Vector3(90, 0, 3 * i);
        }
        r.uiContainer = k.Ui("FishingVillageRecruitment", canvas).transform;
        r.uiPanelPrefab = RecruitmentPanelPrefab();
    }

    static FishingVillageRecruitmentPanel recruitmentPanel;

    /// <summary>The recruitment panel: a row for each boat's fisherman, with its recruit and dismiss buttons.</summary>
    static FishingVillageRecruitmentPanel RecruitmentPanelPrefab()
    {
        if (recruitmentPanel != null) return recruitmentPanel;
        var k = new SceneKit(isPrefab: true);
        recruitmentPanel = k.Add<FishingVillageRecruitmentPanel>(k.Root("FishingVillageRecruitmentPanel"));
        k.Slots(recruitmentPanel, "bar", "instaFillBtn", "closeBtn");
        for (int i = 0; i < 4; i++)
        {
            CharacterButton row = k.New<CharacterButton>("CharacterButton (" + i + ")", recruitmentPanel.gameObject);
            k.Add<Button>(row.gameObject);
            k.Slots(row, "recruitButton", "assignButton", "addEquipButton");
            k.Own(row.addEquipButton, "button");
        }
        k.Wake();
        return recruitmentPanel;
    }
}
