/*
 * Sets up a standalone building scene by wiring the Toolbox, BuildingManager and Air static
 * instances, then applying optional item cheats and a space skybox. Each frame it handles Escape
 * deselection, info panel shortcuts, optional infinite power and the mana bar.
 * AssignRelevantComponents is an editor button that fills the Toolbox references from the scene
 * and then deactivates those objects.
 */
using NaughtyAttributes;
using UnityEngine;

public class BuildingManagerScene : MonoBehaviour
{
    public Toolbox toolbox;
    public BuildingManager buildingManager;
    public InputFieldManager inputFieldManager;
    public Air air;
    public bool cheatAddItems = true;
    public bool infinitePower = true;
    public bool useSpaceSkybox = false;

    [ShowIf(nameof(useSpaceSkybox))]
    public Material spaceSkybox;

    public BarScript manaBar;

    void Awake()
    {
        // The static instances are assigned before buildingManager.Initialize runs, so they are
        // already in place during that call.
        Toolbox.instance = toolbox;
        toolbox.buildingManager = buildingManager;
        BuildingManager.instance = buildingManager;
        Air.instance = air;        
        buildingManager.Initialize();
    }

    void Start()
    {
        Game.current.timesUsedShortcutToCollectResources = 100;

        if (cheatAddItems)
        {
            Inventory.instance.GainHundredOfEveryItemCheat();
            Inventory.instance.GainHundredOfEveryItemCheat();
        }

        if(useSpaceSkybox == true)
        {
            RenderSettings.skybox = spaceSkybox;
            // Needs a scene object named WaterProDaytime; GameObject.Find returns null without it
            // and SetActive then throws.
            GameObject.Find("WaterProDaytime").SetActive(false);
        }

        PlayerManager.LocalPlayerInstance.GetComponent<PlayerScript>().baseInteractionDistance = 999; 
    }

    void Update()
    {
        if(useSpaceSkybox == true)
        {
            // In space mode every building button is hidden on every frame, except the children at
            // positions 4 and 25.
            var buildingButtons = FindObjectOfType<BuildingButtons>().transform;
            int i = 0;
            foreach(Transform child in buildingButtons)
            {
                child.gameObject.SetActive(i == 25 || i == 4);
                i++;
            }
        }

        // hasStarted is set true again on every frame.
        Toolbox.instance.hasStarted = true;

        if (Input.GetKeyDown(KeyCode.Escape) && inputFieldManager.isTypingInInputField == false)
        {
            Toolbox.instance.deselectEverything();
        }

        Toolbox.instance.HandleInfoPanelShortcutKeyInputs();

        if (infinitePower)
        {
            // Power is reset to 999 each frame, so spending it never lasts past one frame.
            Game.current.power = 999;
        }

        manaBar.setValues(Game.current.mana, WizardManager.instance.maxMana);
    }

    [Button]
    private void AssignRelevantComponents()
    {
        toolbox = FindObjectOfType<Toolbox>();
        toolbox.player = FindObjectOfType<PlayerScript>();
        toolbox.infoPanel = FindObjectOfType<InfoPanel>();
        toolbox.buildingManager = FindObjectOfType<BuildingManager>();
        toolbox.characterManager = FindObjectOfType<CharacterManager>();
        toolbox.selectObjectScript = FindObjectOfType<SelectObjectScript>();
        toolbox.worldCanvas = GameObject.Find("WorldCanvas").GetComponent<Canvas>();

        // The objects are deactivated only after their references have been stored.
        toolbox.player.gameObject.SetActive(false);
        toolbox.infoPanel.gameObject.SetActive(false);
        toolbox.characterManager.gameObject.SetActive(false);
        toolbox.gameObject.SetActive(false);
    }
}
