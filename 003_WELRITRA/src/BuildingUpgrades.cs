/*
 * Applies gold, drone-kit and drone-hub level upgrades to the building held in bs. Each Try method
 * checks the building's data and item counts, then calls a public method. That method runs the
 * matching Rpc method directly in offline mode, or sends it through photonView to every client so
 * the counters in bs change everywhere. Both Rpc methods finish by calling bs.JustUpgradedBuilding
 * and spawning upgrade effect 0 through bs.buildingUpgradeVisuals. Start subscribes to
 * bs.onUpgraded so statue animations and hub parrot levels follow later upgrades.
 */
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Handle upgradeables for buildingscript. 
/// </summary>
public class BuildingUpgrades : MonoBehaviour
{
    public BuildingScript bs;
    public PhotonView photonView;

    public MeshRenderer[] meshesToGoldify;
    public Material goldMat;

    /// <summary>
    /// Called by the Unity editor when the component is added or reset; it fills both references
    /// from the same GameObject.
    /// </summary>
    private void Reset()
    {
        bs = GetComponent<BuildingScript>();
        photonView = GetComponent<PhotonView>();
    }

    private void Start()
    {
        // Without a BuildingScript there is no event to bind, so the component does nothing.
        if(bs == null)
        {
            return;
        }

        //Bind UpdateEnchanted to enchant event
        if (bs.data.buildingType == BuildingType.Golden_Parrot_Statue || bs.data.buildingType == BuildingType.Golden_Seagull_Statue)
        {
            // This handler runs on every upgrade, re-enabling each child Animator and restarting
            // its Spin/Splash state.
            bs.onUpgraded += delegate
            {
                Animator[] anims = bs.buildingObj.GetComponentsInChildren<Animator>();
                foreach (Animator anim in anims)
                {
                    anim.enabled = true;
                    anim.Play("Spin/Splash");
                }
            };
        }
        
        if(bs.data.buildingType == BuildingType.Drone_Hub)
        {
            bs.onUpgraded += UpdateSlugLevels;
            // Called once now so parrots already in the hub match the current level, then again
            // after each upgrade.
            UpdateSlugLevels();
        }
    }

    /// <summary>
    /// Goldifying needs canGoldify, at least one Hammer and goldenLevel still 0. Because
    /// goldenLevel 1 is the highest, a second attempt shows the message and returns false.
    /// </summary>
    public bool TryToGoldify()
    {
        //Check for goldify but if already the highest then dont goldify
        if (bs.data.canGoldify
            && Inventory.instance.CheckIfEnoughItems(ItemType.Hammer, 1)
            && bs.goldenLevel < 1)
        {
            Goldify();
            return true;
        }
        else
        {
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return false;
        }
    }
    public void Goldify()
    {
        // Offline there is no room to send an RPC to, so the method is called locally. Online,
        // RpcTarget.All runs it on every client, including this one.
        if (PhotonNetwork.OfflineMode)
        {
            GoldifyRpc();
            return;
        }
        photonView.RPC("GoldifyRpc", RpcTarget.All);
    }
    [PunRPC]
    private void GoldifyRpc()
    {
        // The increment comes before the farm call and JustUpgradedBuilding so any check they make
        // on goldenLevel sees the new value.
        bs.goldenLevel++;

        //In case its the special farm, if yes the farm needs to know since it has special check for second floor mesh.
        if(bs.data.buildingType == BuildingType.Farm)
        {
            bs.farm.ShowSecondFloorCropMesh();
        }

        bs.JustUpgradedBuilding();
        bs.buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(0);

        // Only the renderers listed in meshesToGoldify switch to goldMat; the rest of the building
        // keeps its materials.
        foreach (MeshRenderer meshRenderer in meshesToGoldify)
        {
            meshRenderer.material = goldMat;
        }
    }

    public bool TryToUpgradeDroneKit()
    {
        // The next cost is DroneKitCosts[droneKitLevel], so the array length is the number of kit
        // levels. With three costs, levels 0, 1 and 2 can be bought, and at level 3 the maxed
        // message shows.
        if (bs.data.canDroneKit
            && bs.droneKitLevel < bs.data.DroneKitCosts.Length)
        {
            CostData dronekitCost = bs.data.DroneKitCosts[bs.droneKitLevel];

            if (Inventory.instance.CheckIfEnoughItems(dronekitCost.itemData.itemType, dronekitCost.cost))
            {
                UpgradeDroneKit();
                bs.UpdateInfoPanelIfSelectedThis();
                return true;
               
            }
            else
            {
                // Not enough items returns false without showing a message.
                return false;
                
            }
        }
        else if (!bs.data.canDroneKit)
        {
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return false;
            
        }
        else
        {
            // Reached when canDroneKit is true but droneKitLevel has used every cost entry.
            ObjectPool.createTextWithKey("Upgrade maxed");
            return false;
           
        }
    }

    public void UpgradeDroneKit()
    {
        if (PhotonNetwork.OfflineMode)
        {
            UpgradeDroneKitRpc();
            return;
        }
        photonView.RPC("UpgradeDroneKitRpc", RpcTarget.All);
    }
    [PunRPC]
    private void UpgradeDroneKitRpc()
    {
        bs.droneKitLevel++;

        // Each kit level adds one drone, except that reaching level 3 adds two. Going 0→1→2→3
        // gives 1+1+2 = 4 drones, one for each corner offset below.
        int spawnAmount = 1;

        if (bs.droneKitLevel == 3)
        {
            spawnAmount = 2;
        }

        for (int i = 0; i < spawnAmount; i++)
        {
            // Spawned one unit above the building. A null result adds nothing, so assignedDrones
            // can hold fewer drones than were requested.
            Parrot parrot = Toolbox.instance.birdManager.droneManager.SpawnNewParrot(bs.position + new Vector3(0, 1, 0));

            if(parrot != null)
            {
                parrot.assignedBuilding = bs;
                bs.assignedDrones.Add(parrot);
            }
        }

        //Assing parrot individual offsets when spawned (makes 1 parrot fly in each corner in the hub)
        for (int i = 0; i < bs.assignedDrones.Count; i++)
        {
            // Offsets are reassigned across the whole list after each upgrade. Indexes 0 to 3 take
            // the four diagonal corners at ±0.3, and a drone past index 3 keeps its current
            // offset.
            if (i == 0)
            {
                bs.assignedDrones[i].individualBirdRandomXYZOffset = new Vector3(0.3f, 0, 0.3f);
            }
            else if (i == 1)
            {
                bs.assignedDrones[i].individualBirdRandomXYZOffset = new Vector3(-0.3f, 0, 0.3f);
            }
            else if (i == 2)
            {
                bs.assignedDrones[i].individualBirdRandomXYZOffset = new Vector3(0.3f, 0, -0.3f);
            }
            else if (i == 3)
            {
                bs.assignedDrones[i].individualBirdRandomXYZOffset = new Vector3(-0.3f, 0, -0.3f);
            }
        }
        
        foreach (Parrot p in bs.assignedDrones)
        {
            // Drone levels are zero-based: kit level 1 gives SetLevel(0). Every assigned drone,
            // old or new, moves to the new level.
            p.SetLevel(bs.droneKitLevel-1);
        }

        bs.JustUpgradedBuilding();
        bs.buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(0);
    }

    /// <summary>
    /// Hub parrots take bs.level directly, while kit drones take droneKitLevel minus one.
    /// </summary>
    public void UpdateSlugLevels()
    {
        foreach (Parrot p in bs.parrotHouse.parrots)
        {
            p.SetLevel(bs.level);
        }
    }
}
