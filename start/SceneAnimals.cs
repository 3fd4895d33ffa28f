// The start's animals: birds, kewi nests, rabbits, the farmer's dog and cat, bird pets, creatures and chickens (see README).
using UnityEngine;

public static partial class SceneBuilders
{
    /// <summary>What a bird prefab holds beside its Parrot: the character, its flying brain, jobs, traits and skin.</summary>
    static void BirdParts(SceneKit k, Parrot p)
    {
        GameObject go = p.gameObject;
        k.Add<Animator>(go);
        k.Add<AudioSource>(go);
        Character c = k.Add<Character>(go);
        c.characterType = p.characterType;
        // Birds fly: their agent stays off, so they take no settler's job (it stands on a child, where their AgentAI's
        // Awake, which turns on the agent beside it, does not reach it).
        c.agent = k.New<UnityEngine.AI.NavMeshAgent>("Agent", go);
        c.agent.enabled = false;
        k.Slots(c, "charCanvas");
        ParrotAI ai = k.Add<ParrotAI>(go);
        ai.state = ParrotState.InitialSpawn;    // a new bird looks for a free home first
        // The AgentAI every character holds (the code reads agentAi of each), off: its ParrotAI (the first MovementAI) flies it.
        c.agentAi = k.Add<AgentAI>(go);
        c.agentAi.enabled = false;
        k.Add<DoJobs>(go);
        k.Add<CarryItem>(go);
        if (p.isSeagullOrClownfish) k.Add<SeagullSkin>(go).skinMaterials = Materials(4);
        if (p.characterType == CharacterType.Kewi)
        {
            // Kewis have traits, which pick their skin (up to 26) and eyes (up to 24).
            k.Add<TraitEffects>(go);
            k.Add<BirdTraitEffects>(go);
            k.Add<ParrotAnimator>(go);
            KewiSkin skin = k.Add<KewiSkin>(go);
            skin.skinMaterials = Materials(26);
            skin.eyeMaterials = Materials(24);
        }
        p.homeBuildingType = p.characterType == CharacterType.Kewi ? BuildingType.Kewi_Nest
            : p.characterType == CharacterType.Parrot ? BuildingType.Parrot_House : BuildingType.None;
        k.Wake();
        ai.agent = null;    // birds fly: no navigation agent
    }

    static Material[] Materials(int n)
    {
        var m = new Material[n];
        for (int i = 0; i < n; i++) m[i] = new Material((Shader)null);
        return m;
    }

    /// <summary>The per-type parts of an animal home's prefab: a kewi nest is a bird home.</summary>
    static void AnimalHome(SceneKit k, BuildingScript bs)
    {
        if (bs.data.buildingType != BuildingType.Kewi_Nest && bs.data.buildingType != BuildingType.Parrot_House) return;
        ParrotHouse house = bs.parrotHouse = k.Add<ParrotHouse>(bs.gameObject);
        house.bs = bs;
        house.characterType = bs.data.buildingType == BuildingType.Kewi_Nest ? CharacterType.Kewi : CharacterType.Parrot;
    }
}

public static partial class SceneBuilders
{
    /// <summary>
    /// What the player prefab holds for animals: LocalPlayer (where the raft's seagulls and the whale's fish
    /// appear) and the bird pets on the shoulder, which follow the player's third-person character.
    /// </summary>
    static void PlayerAnimals(SceneKit k, Character c, PlayerScript ps)
    {
        GameObject root = c.gameObject;
        k.Add<LocalPlayer>(root).ps = ps;
        c.thirdPersonCharacter = k.Add<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>(root);
        ps.birdPetManager = k.New<BirdPetManager>("BirdPetManager", root);
        ps.birdPetManager.parrotPetGroup = k.Go("ShoulderJoint", root).transform;
        const int kinds = 7;    // a bird object and an icon for each pet the manager makes (types 1 to 6), and for None
        ps.birdPetManager.parrotPets = new ParrotPet[2];
        for (int i = 0; i < 2; i++)
        {
            ParrotPet pet = ps.birdPetManager.parrotPets[i] = k.New<ParrotPet>("ParrotPet (" + i + ")", ps.birdPetManager.parrotPetGroup.gameObject);
            pet.tps = c.thirdPersonCharacter;
            pet.birdObjs = new GameObject[kinds];
            pet.icons = new Sprite[kinds];
            for (int j = 0; j < kinds; j++)
            {
                pet.birdObjs[j] = k.Go(((PetType)j).ToString(), pet.gameObject);
                pet.icons[j] = (Sprite)SceneKit.NewArt(typeof(Sprite), "PetIcon" + j);
            }
        }
        // What the player can be turned into: itself (0), then the animals' models (1 to 7, the rabbit with its Rabbit), and
        // the player's polyperfect model.
        TransformIntoChick animals = ps.transformIntoChick = k.New<TransformIntoChick>("TransformIntoChick", root);
        animals.objs = new GameObject[(int)AnimalType.Parrot + 1];
        animals.objs[0] = c.rig.gameObject;
        for (int i = 1; i < animals.objs.Length; i++) k.Add<Animator>(animals.objs[i] = k.Go(((AnimalType)i).ToString(), animals.gameObject, active: false));
        k.Add<Rabbit>(animals.objs[(int)AnimalType.Rabbit]);
        k.New<PlayerFakePolyperfectAnimator>("Polyperfect", root);
    }
}

public static partial class SceneBuilders
{
    static GameObject dogPrefab, catPrefab, chickPrefab, chickenPrefab, peacockPrefab, creaturePrefab;
    static Rabbit rabbitPrefab;

    /// <summary>An animal that wanders on the navigation mesh (dog, cat, rabbit, chicken), as its spawner instantiates it.</summary>
    static T AnimalPrefab<T>(string name, CharacterType type) where T : Animal
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root(name);
        k.Add<UnityEngine.AI.NavMeshAgent>(root);
        k.Add<Animator>(root);
        k.Add<AudioSource>(root);
        k.Add<Wanderer>(root);
        T animal = k.Add<T>(root);
        animal.characterType = type;
        if (animal is Rabbit rabbit)
        {
            rabbit.skinnedMeshRenderers = new[] { k.New<SkinnedMeshRenderer>("Body", root) };
            rabbit.materials = Materials(3);   // male, female, baby
        }
        k.Wake();
        return animal;
    }

    /// <summary>A creature as an egg hatches it: a settler with the creature master and one model for each creature type.</summary>
    static GameObject CreaturePrefab()
    {
        GameObject root = CharacterPrefab("Creature", true, false);
        var k = new SceneKit(isPrefab: true);
        Character c = root.GetComponent<Character>();
        c.characterType = CharacterType.Creature;
        Creature creature = c.creature = k.Add<Creature>(root);
        CreatureModels(k, creature);
        creature.favouriteFood = items.Find(i => i.itemType == ItemType.Meal);
        k.Wake();
        return root;
    }

    /// <summary>A creature's models, one for each creature type, of which the creature's type shows.</summary>
    static void CreatureModels(SceneKit k, Creature creature)
    {
        creature.creatureObjGroup = k.Go("CreatureObjs", creature.gameObject).transform;
        for (int i = 0; i < 10; i++)
        {
            CreatureObj obj = k.New<CreatureObj>(((CreatureType)i).ToString(), creature.creatureObjGroup.gameObject);
            obj.type = (CreatureType)i;
            obj.creature = creature;
            obj.materials = Materials(1);
            // Its model's material slots: the body and the skin (slot 1, which a bunny's skin swaps).
            obj.skinnedMesh = k.New<SkinnedMeshRenderer>("Model", obj.gameObject);
            obj.skinnedMesh.sharedMaterials = Materials(2);
        }
    }

    /// <summary>The game scene's animals: bird lists, rabbits, the farmer's dog and cat, their panels, creatures, chickens, the pet selector.</summary>
    static void AnimalsScene(SceneKit k, Toolbox tb, GameObject canvas, RabbitManager rabbits)
    {
        tb.birdManager.seagullManagers = System.Array.ConvertAll(tb.birdManager.GetComponentsInChildren<SeagullManager>(true), m => m);
        if (dogPrefab == null)
        {
            rabbitPrefab = AnimalPrefab<Rabbit>("Rabbit", CharacterType.Bunny);
            Dog dog = AnimalPrefab<Dog>("dogPrefab", CharacterType.Dog);
            dogPrefab = dog.gameObject;
            Dog cat = AnimalPrefab<Dog>("catPrefab", CharacterType.Cat);
            cat.isCat = true;
            catPrefab = cat.gameObject;
            chickPrefab = AnimalPrefab<Chick>("Chick", CharacterType.Chicken).gameObject;
            chickenPrefab = AnimalPrefab<Chicken>("Chicken", CharacterType.Chicken).gameObject;
            peacockPrefab = AnimalPrefab<Peacock>("Peacock", CharacterType.Peacock).gameObject;
            creaturePrefab = CreaturePrefab();
        }
        rabbits.rabbitPrefab = rabbitPrefab;
        k.Slots(rabbits, "spawnArea");
        rabbits.spawnArea.size = new Vector3(4, 0, 4);

        CharacterManager cm = tb.characterManager;
        cm.dogPrefab = dogPrefab;
        cm.catPrefab = catPrefab;
        cm.personSpawner.creaturePrefab = creaturePrefab;
        k.Slots(cm, "!dogPanel", "!parrotPanel");
        k.Slots(cm.parrotPanel, "traitIconsGroup", "addKewiTraitButton");

        tb.chickenManager = k.New<ChickenManager>("ChickenManager", tb.gameObject);
        tb.chickenManager.chickPrefab = chickPrefab;
        tb.chickenManager.chickenPrefab = chickenPrefab;
        tb.chickenManager.peacockPrefab = peacockPrefab;

        // On the UI manager, which wakes after the Toolbox has spawned the player the selector reads.
        SelectPetUI pets = k.New<SelectPetUI>("SelectPetUI", tb.uiManager.gameObject);
        pets.nextBtn = k.Button("NextBtn", pets.gameObject);
        pets.prevBtn = k.Button("PrevBtn", pets.gameObject);
        k.Slots(pets, "popupScript", "lockedIcon");
        CreatureHatcher hatcher = k.New<CreatureHatcher>("CreatureHatcher", canvas, active: false);
        k.Slots(hatcher, "chanceTextGroup");
        for (int i = 0; i < 10; i++) k.New<TMPro.TextMeshProUGUI>("Chance (" + i + ")", hatcher.chanceTextGroup.gameObject);
        hatcher.eggButtons = new UnityEngine.UI.Button[4];
        for (int i = 0; i < 4; i++) hatcher.eggButtons[i] = k.Button("Egg (" + i + ")", hatcher.gameObject);

        // The panel a selected creature opens: its level, stats and a dummy that wears its model.
        CreaturePanelContainer creatures = tb.uiManager.creaturePanelContainer = k.New<CreaturePanelContainer>("CreaturePanelContainer", tb.uiManager.gameObject);
        CreaturePanel panel = creatures.popup = k.New<CreaturePanel>("CreaturePanel", creatures.gameObject, active: false);
        panel.nextBtn = k.Button("NextBtn", panel.gameObject);
        panel.prevBtn = k.Button("PrevBtn", panel.gameObject);
        panel.giftBtn = k.Button("GiftBtn", panel.gameObject);
        k.Slots(panel, "traitGroup", "starGroup", "expBar");
        int categories = System.Enum.GetValues(typeof(CreatureCategory)).Length;
        panel.traitIconBgColors = new Color[categories];
        panel.classIcons = new Sprite[categories];
        for (int i = 0; i < categories; i++) panel.classIcons[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "ClassIcon" + i);
        panel.dummyCreature = k.New<Creature>("DummyCreature", panel.gameObject);
        k.Add<UnityEngine.AI.NavMeshAgent>(panel.dummyCreature.gameObject).enabled = false;    // it stands still
        CreatureModels(k, panel.dummyCreature);
    }
}
