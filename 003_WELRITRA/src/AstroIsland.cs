/*
 * Sets up the island scene object when it starts. If the object was placed under a parent, it
 * detaches the island-trigger child. It spawns a destroyed antenna once per save when the game
 * data enables it. It hides the aquaman object once the save has one, and swaps each database
 * model between a filled and a blank mesh according to how many mission logs are unlocked.
 */
using UnityEngine;

public class AstroIsland : Singleton<AstroIsland>
{
    public OnTriggerEnterSetIsland onTriggerEnterSetIsland3;
    public Transform rocketGrid;
    public GameObject aquaman;
    public MeshFilter[] databases;
    public Mesh blankDatabaseMesh;
    public Mesh filledDatabaseMesh;
    void Start()
    {
        //if the object has been re-parented to LandGroup, it is a misconfigured prefab
        if (transform.parent != null)
        {
            Debug.LogError("WELRITRA: do not re-parent this to LandGroup or hide it, because there is an OnTriggerEnterSetIsland child. If that is disabled underwater, the drones may have their islands reset to 0 instead of being at its correct value.");
            // Only the trigger object moves to the scene root, so hiding or disabling this
            // island's parent no longer disables the trigger; the island itself keeps its parent.
            onTriggerEnterSetIsland3.transform.SetParent(null);
        }
        if (Main.instance.gameData.hasAstroIsland && !Game.current.hasSpawnedAstroIslandDestroyedAntenna && !Game.current.isFairfrozen)
        {
            BuildingManager.instance.Build(BuildingType.Destroyed_Antenna, new Vector3(-17, 2, 68), 180, 0);
            // Stored on the save so the antenna is built once and not again on every load.
            Game.current.hasSpawnedAstroIslandDestroyedAntenna = true;
        }

        if(Game.current.hasAquaman)
        {
            aquaman.SetActive(false);
        }

        UpdateDatabases();
    }

    /// <summary>
    /// Public so it can be called again when the unlocked count changes.
    /// </summary>
    public void UpdateDatabases()
    {
        for(int i = 0; i < databases.Length; i++)
        {
            // The first missionLogsUnlocked databases get the filled mesh: with 3 databases and 2
            // logs unlocked, indices 0 and 1 are filled and 2 stays blank; a count at or above the
            // array length fills all, zero or less fills none.
            databases[i].mesh = i < Game.current.missionLogsUnlocked ? filledDatabaseMesh : blankDatabaseMesh;
        }
    }
}
