/*
 * Sets up one bird-like animal. It makes its Character agree on the type, registers it with the
 * manager for that type, and unregisters it on destroy. Save data restores position, hunger,
 * happiness, skin, permanent traits and eating. The networked path sends only the non-positional
 * stats to other clients. On destroy inside a loaded scene, the bird also releases its house slot
 * and every deposit, fuel or take reservation it held on buildings, so their counts stay correct.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using RoboRyanTron.SearchableEnum;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;

public class Parrot : Animal
{
    private ParrotSaveData psd;
    public ParrotAI ai;
    public KewiSkin kewiSkin;
    public SeagullSkin seagullSkin;
    public CarryItem carryItem;
    public TraitEffects traitEffects;
    public BirdTraitEffects birdTraitEffects;
    /// <summary>
    /// A per-bird random offset picked once in Awake.
    /// </summary>
    public Vector3 individualBirdRandomXYZOffset;


    [Header("Auto Assigned")]
    public ParrotHouse parrotHouse;
    public BuildingScript assignedBuilding;

    [SearchableEnum]
    public BuildingType homeBuildingType = BuildingType.Parrot_House;

    public int minimumHunger => 10;
    public int maxHunger = 100;

    public int level { get; private set; }
    public ParrotManager birdManager { get; private set; }
    public bool isSeagullOrClownfish => characterType == CharacterType.Seagull || characterType == CharacterType.Clownfish;

    public override void Awake()
    {
        base.Awake();

        doJobs = GetComponent<DoJobs>();
        


        character = GetComponent<Character>();
        // The component's own characterType wins over the Character's, and the manager lookup
        // below uses it.
        if (character.characterType != characterType)
        {
            Debug.LogError(name + ".characterType is " + characterType + ", but its <Character>().characterType is:"+character.characterType + "!\nSetting it to this.characterType to avoid errors.");
            character.characterType = characterType;
        }


        birdManager = BirdManager.GetBirdManager(characterType);
        // Registration in Awake is paired with JustRemovedParrot in OnDestroy.
        birdManager.JustAddedParrot(this);

        if (characterType == CharacterType.Drone)
        {
            // Drones get ±0.2 horizontally and ±0.1 vertically; other birds get ±0.5 horizontally
            // and -0.1 to 0.2 vertically.
            individualBirdRandomXYZOffset.y = Random.Range(-0.1f, 0.1f);
            individualBirdRandomXYZOffset.x = Random.Range(-0.2f, 0.2f);
            individualBirdRandomXYZOffset.z = Random.Range(-0.2f, 0.2f);
        }
        else
        {
            individualBirdRandomXYZOffset.y = Random.Range(-0.1f, 0.2f);
            individualBirdRandomXYZOffset.x = Random.Range(-0.5f, 0.5f);
            individualBirdRandomXYZOffset.z = Random.Range(-0.5f, 0.5f);
        }
    }

    public void PlaySquawkSound()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Applied locally first, then sent to other clients. The RPC sends only some fields, so remote
    /// clients keep their current position and traits.
    /// </summary>
    public void SetStatsToSaveData(ParrotSaveData psd)
    {
        SetStatsToSaveDataLocally(psd);

        if (PhotonNetwork.OfflineMode == false)
        {
            // Skipped in offline mode.
            character.photonView.RPC("SetStatsToSaveDataRpc", RpcTarget.Others, psd.hunger, psd.happiness, psd.nextInteractionProgressMultiplier, psd.skin, psd.isEating);
        }
    }

    [PunRPC]
    public void SetStatsToSaveDataRpc(float hunger, float happiness, float nextInteractionProgressMultiplier, int skin, bool isEating)
    {
        // The local apply below replaces permTraits with an empty list, because the rebuilt save
        // data carries no traits. The current list is therefore captured first and restored
        // afterwards. The current position is passed in so the bird does not move.
        List<Trait> currentPermTraits = character.traitEffects ? character.traitEffects.permTraits : null;
        Vector3 currentPos = transform.position;
        SetStatsToSaveDataLocally(new ParrotSaveData() { hunger = hunger, happiness = happiness, nextInteractionProgressMultiplier = nextInteractionProgressMultiplier, skin = skin, isEating = isEating, xPos = currentPos.x, yPos = currentPos.y, zPos = currentPos.z });
        if (currentPermTraits != null)
        {
            character.traitEffects.permTraits = currentPermTraits;
            character.parrot.traitEffects.RecalculateFinalTraits();
        }
    }

    public void SetStatsToSaveDataLocally( ParrotSaveData psd )
    {
        // Position and stats are always set. When both skin components exist, kewiSkin is used and
        // seagullSkin is ignored.
        transform.position = new Vector3(psd.xPos, psd.yPos, psd.zPos);

        character.hunger = psd.hunger;
        character.happiness = psd.happiness;
        character.nextInteractionProgressMultiplier = psd.nextInteractionProgressMultiplier;

        if (kewiSkin)
        {
            kewiSkin.SetSkin(psd.skin);
        }
        else if (seagullSkin)
        {
            seagullSkin.SetSkin(psd.skin);
        }

        if (character.traitEffects)
        {
            character.traitEffects.permTraits = new List<Trait>();

            if (psd.traitSaveDatas != null)
            {
                foreach (TraitSaveData trait in psd.traitSaveDatas)
                {
                    // Has_Master_Trainer is dropped, so that trait never returns from save data;
                    // every other trait is rebuilt with its saved level.
                    if (trait.traitType != TraitType.Has_Master_Trainer)
                    {
                        character.traitEffects.permTraits.Add(new Trait(trait.traitType, trait.level, false));
                    }
                }
            }
            // Runs even when the saved list is null, which leaves the bird with no permanent
            // traits.
            character.parrot.traitEffects.RecalculateFinalTraits();
        }

        if (psd.isEating)
        {
            // Restarts eating after the stats are set.
            ai.Eat();
        }
    }

    private void OnDestroy()
    {
        // only remove if in scene, not bonked off ship
        if (gameObject.scene.isLoaded)
        {
            birdManager.JustRemovedParrot(this);

            if (parrotHouse != null)
            {
                parrotHouse.UnassignParrot(this);
            }

            // remove "peopleComingToDepos" because it bugs up the Warehouse!
            foreach (BuildingScript buildingScript in BuildingManager.instance.buildings)
            {
                // Each resource slot's counter and name list are decremented together, so a bird
                // listed in several slots releases each of them.
                for (int i = 0; i < buildingScript.peopleNamesComingToDeposit.Length; i++)
                {
                    if (buildingScript.peopleNamesComingToDeposit[i].Contains(character))
                    {
                        buildingScript.peopleComingToDeposit[i]--;
                        buildingScript.peopleNamesComingToDeposit[i].Remove(character);
                    }
                }
                if (buildingScript.peopleNamesComingToDepositFuel.Contains(character))
                {
                    buildingScript.peopleComingToDepositFuel--;
                    buildingScript.peopleNamesComingToDepositFuel.Remove(character);
                }
                for (int i = 0; i < buildingScript.peopleNamesComingToTake.Length; i++)
                {
                    if (buildingScript.peopleNamesComingToTake[i].Contains(character))
                    {
                        buildingScript.peopleComingToTake[i]--;
                        buildingScript.peopleNamesComingToTake[i].Remove(character);
                    }
                }
            }

            // Refreshes the character list only while the menu is open.
            if (Toolbox.instance.menuPanelContainer.isOpen)
            {
                Toolbox.instance.menuPanelContainer.menuPanel.charactersPanel.RefreshCharacterButtons();
            }
        }
    }

    public void SetIsland( int island )
    {
        this.island = island;
    }

    public void SetLevel(int level)
    {
        this.level = level;
        UpdateBirdName();
        // Also rebuilds the meshes of the Drone component on the same object, after the name
        // update.
        gameObject.GetComponent<Drone>().UpdateMeshes();
    }
}
