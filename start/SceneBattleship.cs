// The start's scenes, the pirate battleship: what the game scene holds for the battle of two ships (see README).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static List<ShipPartData> shipParts;
    static GameObject[] battlePool;

    /// <summary>The battleship manager with the player's ship and the pirate ship, their UI, and the level choice.</summary>
    static void Battleship(SceneKit k, Toolbox tb)
    {
        if (shipParts == null)
        {
            // Indexed by ShipPartType: each part's data stands at its type's value.
            shipParts = SceneKit.LoadAll<ShipPartData>("ShipParts");
            shipParts.Sort((a, b) => a.shipPartType.CompareTo(b.shipPartType));
            foreach (ShipPartData d in shipParts) SceneKit.Art(d).prefab = GameObject.CreatePrefab(d.name);
            battlePool = new[] { CannonballPrefab("Cannonball"), CannonballPrefab("Bomb"), GameObject.CreatePrefab("LiquidMuzzleWaterClear"),
                GameObject.CreatePrefab("LiquidExplosionWaterClear") };
        }
        tb.objectPool.prefab = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(tb.objectPool.prefab, battlePool));

        // The battle stands out at sea, away from the colony's colliders; the ships face each other along X, the
        // player's on the left (its cannonballs fly +X, the pirate's -X: Cannonball.FixedUpdate).
        BattleshipManager bm = k.Add<BattleshipManager>(k.Root("Battleship"));
        bm.transform.position = new Vector3(0, 0, 200);
        bm.datas = shipParts.ToArray();
        bm.playerBattleship = Ship(k, bm, "PlayerShip", true);
        bm.enemyBattleship = Ship(k, bm, "PirateShip", false);
        k.Slots(bm, "battleshipCanvas", "vcamShip", "vcam0");
        GameObject ui = bm.battleshipCanvas.gameObject;
        bm.vcam0.gameObject.AddComponent<MouseOrbitImproved>().profile = tb.mouseOrbitImproved.profile;
        bm.playerShipUI = ShipUi(k, ui, bm.playerBattleship);
        bm.enemyShipUI = ShipUi(k, ui, bm.enemyBattleship);
        bm.battleUI = k.Go("BattleUI", ui);
        bm.tutorial = k.Go("Tutorial", ui, active: false);
        bm.battleshipPanel = k.New<BattleshipPanel>("BattleshipPanel", ui, active: false);
        bm.battleshipPanel.battleShip = bm.playerBattleship;
        k.Slots(bm.battleshipPanel, "shipPartButtonsGroup", "buildBtn", "upgradeBtn");
        for (int i = 0; i < 7; i++)
        {
            ShipPartButton b = k.New<ShipPartButton>("ShipPartButton (" + i + ")", bm.battleshipPanel.shipPartButtonsGroup.gameObject);
            k.Add<Button>(b.gameObject);
            k.Add<PopupScript>(b.gameObject);
        }
        bm.startBattleButton = BattleButton(k, "StartBattleButton", ui, 0);

        // The level choice, found by name when Start Battle is clicked.
        GameObject levels = k.Go("Levels", k.Root("SelectPirateShipPanel*"));
        for (int i = 0; i < 3; i++) BattleButton(k, "Level (" + i + ")", levels, 1);
    }

    static BattleShip Ship(SceneKit k, BattleshipManager bm, string name, bool isPlayer)
    {
        BattleShip ship = k.New<BattleShip>(name, bm.gameObject);
        ship.transform.localPosition = new Vector3(isPlayer ? -2 : 2, 0, 0);
        ship.isPlayer = isPlayer;
        // The hitbox the other side's cannonballs enter.
        ShipHitbox hitbox = k.New<ShipHitbox>("Hitbox", ship.gameObject);
        hitbox.battleship = ship;
        hitbox.isPlayer = isPlayer;
        k.Add<BoxCollider>(hitbox.gameObject).isTrigger = true;
        k.Own(ship, "shipAttackAi");
        ship.shipAttackAi.enabled = false;
        k.Slots(ship, "partPositionsGroup", "!bigExplosion", "rotateScript");
        for (int i = 0; i < 7; i++) k.Go("PartPosition (" + i + ")", ship.partPositionsGroup.gameObject);
        ship.cannonballPrefab = battlePool[0].GetComponent<Cannonball>();
        ship.bombPrefab = battlePool[1].GetComponent<Cannonball>();
        return ship;
    }

    static BattleshipUI ShipUi(SceneKit k, GameObject parent, BattleShip ship)
    {
        BattleshipUI ui = k.New<BattleshipUI>(ship.name + "UI", parent);
        ui.battleship = ship;
        k.Slots(ui, "healthBar", "battlePointsBar", "buildPointsBar");
        return ui;
    }

    static StartBattleButton BattleButton(SceneKit k, string name, GameObject parent, int id)
    {
        StartBattleButton b = k.Add<StartBattleButton>(k.Button(name, parent).gameObject);
        b.id = id;
        b.text = b.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
        return b;
    }

    static GameObject CannonballPrefab(string name)
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root(name);
        root.tag = "Cannonball";
        k.Add<SphereCollider>(root).radius = 0.1f;
        k.Add<Rigidbody>(root).isKinematic = true;
        k.Add<Cannonball>(root);
        k.Wake();
        return root;
    }
}
