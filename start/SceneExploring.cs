// The start's scenes, exploring: what the game scene holds for the lighthouse, the boatyard, the docks, the submarine,
// the air engine and outer space (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static GameObject buffEffect, planePrefab;

    /// <summary>The game scene's lighthouse, boatyard, docks, underwater, air and space parts.</summary>
    static void ExploringParts(SceneKit k, Toolbox tb, GameObject canvas)
    {
        // The lighthouse with its fix button over it (shown while the player stands near).
        Lighthouse lh = k.Add<Lighthouse>(k.Root("Lighthouse"));
        lh.fixLightHouseButtonParent = k.Go("FixLighthouseCanvas", lh.gameObject);
        k.Add<Canvas>(lh.fixLightHouseButtonParent);
        Button fix = k.Button("FixLighthouseButton", lh.fixLightHouseButtonParent);
        lh.fixLightHouseButton = k.Add<FixLighthouseButton>(fix.gameObject);
        lh.fixLightHouseButton.lighthouse = lh;
        lh.costText = k.New<TMPro.TextMeshProUGUI>("CostText", fix.gameObject);
        lh.sphereColliderTrigger = k.Add<SphereCollider>(lh.gameObject);
        lh.sphereColliderTrigger.isTrigger = true;
        lh.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // A building that stands there from the start (registered, not saved) on a cell of its own off the dock, its model
        // clickable; selected, it opens the panel that summons traders.
        lh.transform.position = new Vector3(-3, 0, 3);
        k.New<GridButton>("Grid (lighthouse)", tb.buildingManager.gridGroups).transform.position = lh.transform.position;
        BuildingObject(k, lh.gameObject, buildings.Find(b => b.buildingType == BuildingType.Lighthouse));
        k.Add<BuiltByDefault>(lh.gameObject).skipInitialize = false;
        tb.uiManager.lighthousePanelPrefab = LighthousePanelPrefab();
        tb.uiManager.humanCannonUiPrefab = HumanCannonUiPrefab();

        // The boatyard panel, closed, with a button per boat; the boatyard building opens it.
        k.Slots(tb.boatyard, "boatButtonGroup");
        for (int i = 0; i < tb.boatyard.datas.Length; i++)
        {
            BoatButton bb = k.New<BoatButton>("BoatButton (" + i + ")", tb.boatyard.boatButtonGroup.gameObject);
            k.Slots(bb, "button", "boatNameText", "boatIcon", "!notAvailable", "!tick");
            bb.rectTransform = k.Add<RectTransform>(bb.gameObject);
            k.New<TMPro.TextMeshProUGUI>("Text", bb.notAvailable);
        }
        k.Add<DisplayCosts>(tb.boatyard.gameObject);
        for (int i = 0; i < 2; i++) k.New<ItemSlot>("CostSlot (" + i + ")", tb.boatyard.gameObject);
        tb.boatyard.buyBoatButton = k.Button("BuyBoatButton", tb.boatyard.gameObject);
        tb.storyObjects.boatyard.data = buildings.Find(b => b.buildingType == BuildingType.Boatyard);

        // The docks are looked up through the dock manager above them.
        tb.dockManager = k.Add<DockManager>(tb.islandManager.gameObject);
        // The effect shown where the player lands at a dock.
        if (buffEffect == null) buffEffect = GameObject.CreatePrefab("Buff 6");
        tb.objectPool.prefab = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(tb.objectPool.prefab, buffEffect));

        // The cost popup (rebuilding the air engine, the bird nest, the boathouse, the rocket) and the air engine's UI.
        k.New<CostPopup>("CostPopup", canvas).prefab = CostPopupPrefab();
        AirUI airUI = k.New<AirUI>("AirUI", canvas);
        k.Slots(airUI, "plusBtn", "minusBtn", "weightPopup", "lowPowerWarning", "overweightWarning", "heightText", "weightBar", "speedBreakdownText");
        k.Add<RectTransform>(tb.infoPanel.gameObject);
        FlyButton fly = k.New<FlyButton>("FlyButton", airUI.gameObject);
        k.Add<Button>(fly.gameObject);
        k.Add<PopupScript>(fly.gameObject);
        // An island the planes fly to, on the sea off the home island (a click selects it), the panels its hover and its
        // click show, and the plane manager, whose plane the object pool makes.
        Island island = k.Add<Island>(k.Root("Cotton Island"));
        island.gameObject.tag = "Island";
        island.transform.position = new Vector3(20, 0, 10);
        island.itemData = items.Find(i => i.itemType == ItemType.Cotton);
        k.Add<BoxCollider>(island.gameObject).size = new Vector3(3, 1, 3);
        k.New<TMPro.TextMeshProUGUI>("Text", k.Slots(airUI, "!islandHoverPanel"));
        airUI.islandSelectedPanel = k.New<IslandSelectedPanel>("IslandSelectedPanel", airUI.gameObject, active: false);
        k.Slots(airUI.islandSelectedPanel, "closeBtn", "planeCountText");
        tb.air.planeManager = k.Add<PlaneManager>(k.Root("PlaneManager"));
        if (planePrefab == null) planePrefab = GameObject.CreatePrefab("Plane", typeof(Plane));
        tb.air.planeManager.planePrefab = planePrefab;
        tb.objectPool.prefab = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(tb.objectPool.prefab, planePrefab));
        FakeAirEngine fake = k.Add<FakeAirEngine>(k.Root("FakeAirEngine"));
        k.Slots(fake, "!fire", "audioSource", "!light");
        // Its interact button (dialog 14), shown by its trigger while the player stands by it; built shown, as the docks'
        // are, since a new game starts beside it.
        GameObject airCanvas = k.Go("InteractCanvas", fake.gameObject);
        k.Add<Canvas>(airCanvas);
        DisplayDialog airInteract = k.Add<DisplayDialog>(k.Button("InteractButton", airCanvas).gameObject);
        airInteract.dialogIndex = 14;
        airInteract.button = airInteract.GetComponent<Button>();
        k.Add<OnTriggerEnterActivateObject>(fake.gameObject).objsToActivate = new[] { airInteract.gameObject };
        k.Add<BoxCollider>(fake.gameObject).isTrigger = true;
        fake.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The flying base is moved as a character is: its controls, its mover and its body.
        k.Add<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>(tb.air.gameObject);
        k.Add<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>(tb.air.gameObject);
        k.Add<Rigidbody>(tb.air.gameObject);

        // Under the sea: the group the first dive makes, and the submarine's panel.
        tb.underwater.underwaterGroupPrefab = UnderwaterGroupPrefab();
        // The submarine, built on the home island's edge, with its interact button shown while the player stands by it
        // (built shown, as the docks' are); its cinematic plays the first ride.
        GameObject sub = k.Slots(tb.underwater, "!submarine");
        sub.transform.position = new Vector3(3, 0, 3);
        GameObject subCanvas = k.Go("InteractCanvas", sub);
        k.Add<Canvas>(subCanvas);
        TakeSubmarineInteractButton take = k.Add<TakeSubmarineInteractButton>(k.Button("InteractButton", subCanvas).gameObject);
        k.Add<OnTriggerEnterActivateObject>(sub).objsToActivate = new[] { take.gameObject };
        k.Add<BoxCollider>(sub).isTrigger = true;
        sub.layer = LayerMask.NameToLayer("Ignore Raycast");
        k.Slots(tb, "submarineCinematic");
        tb.submarineCinematic.landSubmarine = sub.transform;
        // Its camera (3) orbits the submarine; the main camera blends between the virtual cameras.
        k.Add<OrbitCM>(tb.vcamsGroup.Find("Vcam3").gameObject);
        k.Add<Cinemachine.CinemachineBrain>(mainCamera.gameObject);
        k.Slots(k.New<SubmarineColorSelectionPanelContainer>("SubmarineColorSelectionPanelContainer", canvas), "!panelUi", "rideButton");

        // Outer space and the sky (its clouds drawn by the main camera's effect).
        k.Slots(k.Add<OuterSpace>(k.Root("OuterSpace")), "!spaceObjects");
        k.Add<Mewlist.MassiveClouds.MassiveCloudsCameraEffect>(mainCamera.gameObject);
        AtmosController atmos = k.Add<AtmosController>(k.Root("AtmosController"));
        atmos.atmosPads = new[] { k.New<Mewlist.MassiveClouds.AtmosPad>("AtmosPad", atmos.gameObject) };
        k.Slots(atmos, "moon");
    }

    /// <summary>The home island's props: saved in the game's main furniture list, walked on the nav mesh above them.</summary>
    static void MainBasePropGroup(SceneKit k, GameObject group)
    {
        k.Add<Unity.AI.Navigation.NavMeshSurface>(group.transform.parent.gameObject);
        k.Add<SaveLoadProps>(group).propGroupId = 3;
    }

    static LighthousePanel lighthousePanel;

    /// <summary>The lighthouse's panel: the next trader's countdown and a summon button per trader (its index in the name).</summary>
    static LighthousePanel LighthousePanelPrefab()
    {
        if (lighthousePanel != null) return lighthousePanel;
        var k = new SceneKit(isPrefab: true);
        lighthousePanel = k.Add<LighthousePanel>(k.Root("LighthousePanel"));
        k.Slots(lighthousePanel, "traderArrivingGroup");
        k.Slots(k.New<BarScript>("Bar", lighthousePanel.traderArrivingGroup), "slider", "text");
        for (int i = 0; i < traders.Count; i++)
        {
            SummonTraderInstantlyButton b = k.New<SummonTraderInstantlyButton>("SummonTraderInstantlyButton (" + i + ")", lighthousePanel.gameObject);
            k.Slots(b, "!lockedPanelBlocker", "button", "traderNameText", "costText", "popupScript");
        }
        k.Wake();
        return lighthousePanel;
    }

    static UnderwaterGroup UnderwaterGroupPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        UnderwaterGroup g = k.Add<UnderwaterGroup>(k.Root("UnderwaterGroup"));
        k.Slots(g, "causticsProjector", "submarineUnderwater", "!submarineUnderwaterMovable", "rightSideBoxCollider", "mineralPatchLight");
        k.Go("Submarine", g.submarineUnderwater);
        k.Wake();
        return g;
    }

    /// <summary>The cost popup as CostPopup makes it the first time: the texts, the buttons and one cost panel.</summary>
    static CostPopupPrefab CostPopupPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        CostPopupPrefab p = k.Add<CostPopupPrefab>(k.Root("CostPopupPrefab"));
        k.Slots(p, "costPanelsGroup", "buildButton", "closeButton", "titleText", "bodyText", "btnText", "rectTransformWithGridLayoutGroup");
        k.Slots(k.New<CostPanel>("CostPanel", p.costPanelsGroup.gameObject), "icon", "slider", "text", "popupScript");
        k.Wake();
        return p;
    }
}
