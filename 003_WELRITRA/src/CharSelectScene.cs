/*
 * Sets up the character select scene. Awake makes sure Game.current exists and, in the editor with
 * the test flags on, fills in sample traits and rocket characters. Start then builds one trait
 * icon per stored trait, spawns each character assigned to the rocket as a posed figure at the
 * CharacterManager, and can trim the CharacterSelection panel. Start reads
 * CharacterSelection.instance, which that component sets in its own Awake, so it relies on Unity
 * running every Awake before any Start.
 */
using UnityEngine;

public class CharSelectScene : MonoBehaviour
{
    public Transform traitGroup;
    public GameObject traitIconPrefab;
    public CharacterSelection characterSelection;
    public bool hideExtraUi = true;
    public bool testAddTraits;
    public bool testAddCharacters;

    private void Awake()
    {
        // A fresh Game is created only in the editor, and everything below reads Game.current.
        if (Game.current == null && Application.isEditor)
        {
            Debug.LogWarning(
                "Game.current null. If you have savefiles, scene's Main prefab likely has isInitialize set to false, preventing savefiles from loading.\n\nCreating new game. Did you enter this scene in editor? Proper way is through NewGamePlus rocket launch.");
            Game.current = new Game();
        }

        // The sample traits are added only while fewer than two traits exist, so entering the
        // scene again does not keep appending them.
        if (testAddTraits && Game.current.traits.Count < 2 && Application.isEditor)
        {
            Game.current.traits.Add(1042);
            Game.current.traits.Add(1043);
            Game.current.traits.Add(1044);
        }

        // The test characters replace the assigned array when it is missing or holds fewer than
        // three entries.
        if (testAddCharacters && Application.isEditor)
            if (Game.current.charactersAssignedToRocket == null || Game.current.charactersAssignedToRocket.Length < 3)
                Game.current.charactersAssignedToRocket = new[]
                {
                    new CharacterSaveData(),
                    new CharacterSaveData()
                };
    }

    private void Start()
    {
        // This pass creates one icon for each trait not equal to 1020. The second pass below must
        // skip the same entries so that counter b stays within the icons made here.
        for (var i = 0; i < Game.current.traits.Count; i++)
            if (Game.current.traits[i] != 1020)
                Instantiate(traitIconPrefab, traitGroup);

        var t = traitGroup.GetComponentsInChildren<TraitIcon>();
        var b = 0;
        for (var i = 0; i < Game.current.traits.Count; i++)
            if (Game.current.traits[i] != 1020)
            {
                t[b].Initialize(new Trait(Game.current.traits[i]));
                b++;
            }

        var a = 0;
        // Each character starts at the CharacterManager's position. The second one (a == 1) moves
        // x and z by -0.5, and the third (a == 2) moves x -1, y -0.1 and z +0.2; any later ones
        // share the base position.
        foreach (var c in Game.current.charactersAssignedToRocket)
        {
            c.xPos = CharacterManager.instance.transform.position.x;
            c.yPos = CharacterManager.instance.transform.position.y;
            c.zPos = CharacterManager.instance.transform.position.z;

            if (a == 1)
            {
                c.xPos -= .5f;
                c.zPos -= .5f;
            }

            if (a == 2)
            {
                c.xPos -= 1f;
                c.yPos -= .1f;
                c.zPos += .2f;
            }

            CharacterManager.instance.spawnCharacter(c);

            var characters = CharacterManager.instance.characters;
            // The code takes the list's last entry as the character just spawned.
            var character = characters[characters.Count - 1];

            // Yaw is -135 plus an integer from -60 to 59, because integer Random.Range excludes
            // its maximum, so it lands between -195 and -76 degrees.
            character.transform.rotation = Quaternion.Euler(0, -135 + Random.Range(-60, 60), 0);

            var agent = character.agent;
            // The agent, agentAi and human components are turned off for these display-only
            // figures. Each animator gets a speed from 0.9 to 1.1 and a random start time, so
            // their loops do not line up.
            character.agentAi.enabled = character.human.enabled = agent.enabled = false;
            character.animator.speed = Random.Range(.9f, 1.1f);
            character.animator.Play(0, -1, Random.Range(0f, 1f));
            character.animator.SetFloat("Forward", 0);

            a++;
        }

        // Takes 350 units off the panel's height, hides the hair and cloth/eye/mouth/accessory
        // controls, and shows the info panel in their place.
        if (hideExtraUi)
        {
            CharacterSelection.instance.panel.sizeDelta = new Vector2(CharacterSelection.instance.panel.sizeDelta.x,
                CharacterSelection.instance.panel.sizeDelta.y - 350);
            CharacterSelection.instance.hairPanel.SetActive(false);
            CharacterSelection.instance.clothEyeMouthAccessoryGroup.SetActive(false);
            CharacterSelection.instance.ngpInfoPanel.SetActive(true);
        }
    }
}
