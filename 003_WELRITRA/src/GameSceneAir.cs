/*
 * Sets up a scene for testing the airship: Awake assigns Toolbox.instance and initializes Air and
 * BuildingManager directly, marks the engine as built and logs an error if the game data lacks it.
 * Start then builds two turrets, two sails and two hangars at AIR_Y_FLOOR.
 */
using UnityEngine;

public class GameSceneAir : MonoBehaviour
{
    public Toolbox toolbox;
    public BuildingManager buildingManager;
    public Air air;

    /// <summary>
    /// Editor default: takes Air from this object and finds the scene's Toolbox.
    /// </summary>
    void Reset()
    {
        air = GetComponent<Air>();
        toolbox = FindObjectOfType<Toolbox>();
    }

    void Awake()
    {
        Toolbox.instance = toolbox;
        // Called here so Air is ready early; Air's own Start call then does nothing.
        air.Initialize();
        buildingManager.Initialize();
        if (!Main.instance.gameData.HasAirEngine)
        {
            Debug.LogError("You must enable HasAirEngineInEditor in 'GameData' for this scene to work!");
        }
        Game.current.hasBuiltAirengine = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Buildings are placed in pairs at x 1 and -1, with z -1 for turrets, 0 for sails and 1
        // for hangars.
        BuildingManager.instance.Build(BuildingType.Air_Turret, new Vector3(1, Air.AIR_Y_FLOOR, -1), 0, 0);
        BuildingManager.instance.Build(BuildingType.Air_Turret, new Vector3(-1, Air.AIR_Y_FLOOR, -1), 0, 0);
        BuildingManager.instance.Build(BuildingType.Sail, new Vector3(-1, Air.AIR_Y_FLOOR, 0), 0, 0);
        BuildingManager.instance.Build(BuildingType.Sail, new Vector3(1, Air.AIR_Y_FLOOR, 0), 0, 0);
        BuildingManager.instance.Build(BuildingType.Hangar, new Vector3(1, Air.AIR_Y_FLOOR, 1), 0, 0);
        BuildingManager.instance.Build(BuildingType.Hangar, new Vector3(-1, Air.AIR_Y_FLOOR, 1), 0, 0);
    }
}
