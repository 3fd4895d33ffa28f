// The start's scenes, the cave: what CaveScene holds (see README). The player fights as a Monster among the cave's
// monsters, with the cave's own inventory, and leaves through dialog 120.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilders
{
    static MonsterData playerMonsterData, slimeData;

    static void CaveScene()
    {
        if (slimeData == null)
        {
            slimeData = SceneKit.Load<MonsterData>("Monsters/Slime");
            SceneKit.LinkAll(); // its rewards' items
            slimeData.prefab = MonsterPrefab(slimeData);
        }
        var k = new SceneKit();
        GameObject canvas = PlayerScene(k);

        Inventory inventory = k.New<Inventory>("Inventory", canvas);
        inventory.isSingleton = true;
        inventory.itemDatas = items.ToArray();
        ItemSlots(k, inventory);
        k.New<ToggleInventoryInCaveScene>("ToggleInventory", canvas).inventory = inventory;
        DisplayDialog exit = k.Add<DisplayDialog>(k.Button("ExitCaveButton", canvas).gameObject);
        exit.dialogIndex = 120;
        exit.button = exit.GetComponent<UnityEngine.UI.Button>();
        k.Add<RespawnPlayerCave>(k.Root("RespawnPoint"));
        // The prop placer, which the player's controls tell whether props may be picked (Character.UpdateAbilityToMove).
        k.Slots(k.Add<PlaceObjects>(k.Root("PlaceObjects")), "!cafeCanvas");
        // The pool a dead monster's reward (Collectible2D) comes from, with its floating text on the canvas.
        ObjectPool pool = k.Add<ObjectPool>(k.Root("ObjectPool"));
        pool.prefab = PoolPrefabs().Append(Collectible2DPrefab()).ToArray();
        pool.textPrefab = floatingText;
        pool.canvas = canvas.GetComponent<Canvas>();
        // The numbers over a fighter that is hit: the player's on a monster (0) and a monster's on the player (1).
        SpawnDamageNumbers numbers = k.Add<SpawnDamageNumbers>(k.Root("SpawnDamageNumbers"));
        numbers.numberPrefabs = new[] { k.New<DamageNumbersPro.DamageNumber>("PlayerDamageOnMonster", numbers.gameObject),
            k.New<DamageNumbersPro.DamageNumber>("MonsterDamageOnPlayer", numbers.gameObject) };

        // The player as the scene holds it.
        Object.Instantiate(Game.current.gender == 0 ? playerMale : playerFemale, k.Root("Player").transform);

        // The monsters, each respawned by the spawner above it after it dies.
        MonsterSpawner spawner = k.Add<MonsterSpawner>(k.Root("MonsterSpawner"));
        Object.Instantiate(slimeData.prefab, new Vector3(3, 0, 3), Quaternion.identity, spawner.transform);
        k.Wake();
    }

    /// <summary>The player's fighter, which fights only in the cave (elsewhere it turns itself off).</summary>
    static Monster PlayerFighter(SceneKit k, PlayerScript ps)
    {
        if (playerMonsterData == null) playerMonsterData = SceneKit.Load<MonsterData>("Monsters/Player");
        Monster fighter = k.Add<Monster>(ps.gameObject);
        fighter.monsterData = playerMonsterData;
        fighter.tps = ps.character.thirdPersonUserControl;
        fighter.playerScript = ps;
        fighter.animator = ps.GetComponent<Animator>();
        fighter.layerMask = 1 << LayerMask.NameToLayer("Monster");
        k.Slots(fighter, "hpBar");
        return fighter;
    }

    static Monster MonsterPrefab(MonsterData data)
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root(data.name);
        k.Add<UnityEngine.AI.NavMeshAgent>(root);
        k.Add<Animator>(root);
        k.Add<Wanderer>(root);
        root.layer = LayerMask.NameToLayer("Monster");
        k.Add<CapsuleCollider>(root).center = new Vector3(0, 1, 0);
        Monster m = k.Add<Monster>(root);
        m.monsterData = data;
        m.layerMask = 1 << 11; // the layer the player's fighter moves itself to
        m.agent = root.GetComponent<UnityEngine.AI.NavMeshAgent>();
        k.Slots(m, "hpBar");
        k.Wake();
        m.tps = null; // a monster is moved by its agent, not by the player's controls
        return m;
    }

    static GameObject collectible2D;

    /// <summary>A monster's reward: the item that flies to the player once near.</summary>
    static GameObject Collectible2DPrefab() => collectible2D = collectible2D ?? OnePartPrefab<Collectible>("Collectible2D").gameObject;
}
