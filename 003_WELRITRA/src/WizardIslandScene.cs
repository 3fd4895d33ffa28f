/*
 * Drives a standalone test scene for the wizard island. Awake forces save flags and developer mode
 * and disables the Air component. Start caches the local player's character and can max every
 * spell. Update maps debug keys to teleports, object spawns and mounting the air engine. The T key
 * toggles isOnAirEngine: TeleportToAir mounts, and Update undoes the same steps in reverse.
 */
using UnityEngine;
using NaughtyAttributes;


public class WizardIslandScene : MonoBehaviour
{
    public Transform airEngine;
    public bool isOnAirEngine;
    public bool hasSeenWizardIslandIntroCinematic = true;
    Character playerChar;
    public bool maxAllSpellsOnAwake = true;

    void Awake()
    {
        Game.current.hasSeenWizardIslandIntroCinematic = hasSeenWizardIslandIntroCinematic;
        if (!Main.instance.gameData.HasAirEngine)
        {
            Debug.LogError("Air Engine is not enabled in editor or build. You cannot press 'T' to teleport up.");
        }
        // The flag is set even when the check above logs an error, so in this scene the save
        // always reports the engine as built.
        Game.current.hasBuiltAirengine = true;
        Debug.Log("Disabling Air.Update() as it will cause errors with missing Toolbox.");
        var skyBlock = FindObjectOfType<Air>();
        if (skyBlock)
        {
            skyBlock.enabled = false; 
        }
        Game.current.developerMode = true;
    }

    void Start()
    {
        // The character is cached here for the teleport keys in Update, which needs it on its
        // first frame; Start runs before this component's first Update.
        playerChar = PlayerManager.LocalPlayerInstance.playerScript.character;
        if (maxAllSpellsOnAwake)
        {
            WizardManager.instance.MaxAllSpells();
        }
        Game.current.wizardIslandDiscovered = true;
        Game.current.currentIsland = 4;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            WizardCanvas.instance.PressEscape();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            ObjectPool.createObject("FirecrackerObj", null, LocalPlayer.instance.transform.position);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            // Dismounting reverses TeleportToAir step by step: it clears interaction, lets
            // movement update, unparents from the engine, then stops airship movement.
            if (isOnAirEngine)
            {
                isOnAirEngine = false;
                PlayerManager.LocalPlayerInstance.playerScript.character.isInteracting = false;
                PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();
                PlayerManager.LocalPlayerInstance.playerScript.character.transform.SetParent(null);
                Air.instance.ToggleAirshipMovement(false);
                MessageScript.instance.displayMessage("WizardIslandScene.Get off Air Engine", 2f);
            }
            else
            {
                TeleportToAir();
            }
        }

        // Number keys are one-based: pressing 1 teleports to wizards[0], 2 to wizards[1], and so
        // on, landing 0.2 units in front of the wizard.
        for(int i = 0; i < WizardManager.instance.wizards.Length; i++)
        {
            if (Input.GetKeyDown((1+i).ToString()))
            {
                MessageScript.instance.displayMessageDirectly("Teleport to Wizard[" + i.ToString() +"]");
                playerChar.Teleport(WizardManager.instance.wizards[i].transform.position + WizardManager.instance.wizards[i].transform.forward * .2f);
                ObjectPool.createObject("Buff 6", null, playerChar.transform.position);
            }
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            playerChar.Teleport(new Vector3(-23.7f, 29.7f, 6.8f));
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            playerChar.Teleport(new Vector3(-34f, 32.9f, 16.3f));
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            playerChar.Teleport(new Vector3(-39f, 33.5f, 32f));
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            playerChar.Teleport(new Vector3(-41f, 33f, 20f));
        }

        // F5 to F8 all teleport to the same fixed point.
        if (Input.GetKeyDown(KeyCode.F5))
        {
            playerChar.Teleport(new Vector3(999f, 999f, 999f));
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            playerChar.Teleport(new Vector3(999f, 999f, 999f));
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            playerChar.Teleport(new Vector3(999f, 999f, 999f));
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            playerChar.Teleport(new Vector3(999f, 999f, 999f));
        }
    }

    [Button]
    void TeleportToAir()
    {
        isOnAirEngine = true;
        PlayerManager.LocalPlayerInstance.playerScript.character.Teleport(airEngine.transform.position + airEngine.transform.forward * -.5f);
        PlayerManager.LocalPlayerInstance.playerScript.character.transform.rotation = airEngine.transform.rotation;
        PlayerManager.LocalPlayerInstance.playerScript.character.transform.SetParent(airEngine);
        PlayerManager.LocalPlayerInstance.playerScript.character.isInteracting = true;
        PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();
        Air.instance.ToggleAirshipMovement(true);
        MessageScript.instance.displayMessage("WizardIslandScene.Teleport to Air Engine", 2f);
    }
}
