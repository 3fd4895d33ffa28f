/*
 * Runs the fishing village's arrivals: a timer periodically brings a fisherman by boat into one of
 * up to four slots, and the player recruits or dismisses each one from a panel. The master client,
 * or a single player, rolls each new fisherman and broadcasts it by RPC so that every client fills
 * the same first free slot; recruiting and dismissing likewise clear a slot on all clients. Slot
 * i, boats[i], spawnPoints[i], dockPoints[i] and characterBtns[i] all refer to the same arrival,
 * and every slot change ends in UpdateCharacterBtns, which sends boats in or away and refreshes
 * the panel.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class FishingVillageRecruitment : MonoBehaviour
{
    const int MAX_BOATS = 4;

    public FishingVillageRecruitmentPanel uiPanel;
    public FishingVillageRecruitmentPanel uiPanelPrefab;
    public Transform uiContainer;

    public BoatManager boatManager;

    /// <summary>
    /// One entry per slot: null when empty, otherwise a one-element array holding the waiting
    /// fisherman.
    /// </summary>
    private BoatSettler[][] boatSettlers = new BoatSettler[MAX_BOATS][];
    /// <summary>
    /// Number of slots the timer may fill, set from the shack level; Awake replaces the serialized
    /// value.
    /// </summary>
    public int maxSettlers = 3;

    [Header("Boats")]
    public Boat[] boats;
    public Transform[] spawnPoints;
    public DockPoint[] dockPoints;

    private CharacterButton[] characterBtns = new CharacterButton[0];

    public float interval = 300f; // 5 minutes
    /// <summary>
    /// Seconds accumulated toward the next arrival; reset whenever a fisherman arrives on this
    /// client.
    /// </summary>
    private float elapsed;

    private int skinColor;

    /// <summary>
    /// False until TogglePanel has created the panel for the first time.
    /// </summary>
    public bool isUiPanelOpen => uiPanel != null && uiPanel.gameObject.activeSelf;

    private void Awake()
    {
        if(boatManager == null)
        {
            boatManager = Toolbox.instance.boatManager;
        }

        // Pairs each boat with the spawn point and dock point at the same index, so both arrays
        // must be at least as long as boats; boats start hidden until a slot fills.
        for (int i = 0; i < boats.Length; ++i)
        {
            boats[i].dockPoint = dockPoints[i];
            boats[i].spawnPoint = boats[i].destinationPoint = spawnPoints[i];
            dockPoints[i].boat = boats[i];
            boats[i].gameObject.SetActive(false);
            boats[i].DestroyExcessPersonGameObjects();
        }
        if (Main.instance.gameData.hasFishingVillage)
        {
            // The starting fisherman is added by a direct call, not an RPC, so each client adds it
            // locally when it finds no fishermen.
            if(CharacterManager.instance.fishermanCount == 0)
            {
                // If there are no settlers at the fishing village, add an Phil
                AddFishermanBoatRpc(LoadNameStrings.GetKey("Phil"), false, 22, ResearchBonuses.GetNewSettlerRandomTraitLevel());
            }
        }
        UpdateCharacterBtns();

        // Raising the shack level can open another slot right away.
        Toolbox.instance.fishingVillage.shack.onUpgraded += UpdateMaxSettlers;
        UpdateMaxSettlers();
    }

    private void UpdateMaxSettlers()
    {
        // Level 0 allows 1 slot and level 2 allows 3; level 3 or higher stays capped at the 4
        // slots.
        maxSettlers = Mathf.Min(Toolbox.instance.fishingVillage.shack.level + 1, boatSettlers.Length);
    }

    [NaughtyAttributes.Button]
    void PrintBoatSettlerData()
    {
        for(int i = 0; i < boatSettlers.Length; ++i)
        {
            print($"{i}:{boatSettlers[i][0].traitType}\n{boatSettlers[i][0].name}");
        }
    }

    void UpdateBoatVisibility()
    {
        for (int i = 0; i < boats.Length; ++i)
        {
            // A hidden boat is put back at its spawn point, turned to -90 degrees about Y and set
            // to arriving; a boat that is already visible only gets its passengers refreshed.
            if (boatSettlers[i] != null)
            {
                if(!boats[i].gameObject.activeSelf)
                {
                    boats[i].transform.position = spawnPoints[i].position;
                    boats[i].gameObject.SetActive(true);
                    boats[i].state = Boat.BoatState.Arriving;
                    boats[i].transform.rotation = Quaternion.Euler(0, -90f, 0);
                }
                boats[i].activatePeople(boatSettlers[i]);
            }
            else
            {
                // An empty slot's boat is set to leave, whether or not it is visible.
                boats[i].state = Boat.BoatState.Leaving;
            }
        }
    }

    /// <summary>
    /// Number of filled slots, not the number of fishermen aboard.
    /// </summary>
    private int boatSettlerCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < boatSettlers.Length; ++i)
            {
                if (boatSettlers[i] != null)
                {
                    count++;
                }
            }
            return count;
        }
    }

    void Update()
    {
        if (!Main.instance.gameData.hasFishingVillage)
        {
            return;
        }

        // The timer only advances while a slot under the current limit is free, so it pauses when
        // the village is full.
        if (maxSettlers > boatSettlerCount)
        {
            elapsed += Time.deltaTime;
        }

        // Only the master or a single player starts an arrival; other clients receive it through
        // the RPC.
        if (elapsed >= interval && PhotonManager.IsMasterOrSinglePlayer)
        {
            AddNewFisherman();
        }

        if (uiPanel)
        {
            // The panel's bar shows progress toward the next arrival.
            uiPanel.bar.setValues(elapsed, interval);
        }

        if (Game.current.developerMode)
        {
            // Developer mode shortens arrivals to 5 seconds and speeds up the boats, reapplied
            // every frame.
            interval = 5f;

            for (int i = 0; i < boats.Length; ++i)
            {
                boats[i].speed = 30f;
            }
        }    
    }

    private void AddNewFisherman()
    {
        elapsed = 0f;
        TraitType traitType = TraitType.Nothing;
        // traitChance acts as a percentage: Range(0, 100) yields 0 to 99, so a traitChance of 30
        // gives a trait 30 times in 100.
        if (UnityEngine.Random.Range(0, 100) < boatManager.traitChance)
        {
            // Of the ten outcomes, 1 to 4 each pick their own trait and the other six fall to the
            // default, so Fishy comes up 6 times in 10.
            int r = UnityEngine.Random.Range(0, 10);
            switch (r)
            {
                default:
                    traitType = TraitType.Fishy;
                    break;
                case 1:
                    traitType = TraitType.Tiger;
                    break;
                case 2:
                    traitType = TraitType.GreenThumb;
                    break;
                case 3:
                    traitType = TraitType.Hikikomori;
                    break;
                case 4:
                    traitType = TraitType.Glowing;
                    break;
            }
        }

        // Range(0, 2) yields 0 or 1, so each sex has an even chance.
        bool isMale = UnityEngine.Random.Range(0, 2) == 0;
        string name = CharacterManager.generateRandomSettlerName(isMale);
        int traitLevel = ResearchBonuses.GetNewSettlerRandomTraitLevel();

        // Every client, this one included, runs the RPC with the same rolled values, so all of
        // them fill the same slot.
        PhotonView.Get(Toolbox.instance).RPC("AddFishermanBoatRpc", RpcTarget.All, name, isMale, (int) traitType, traitLevel);
    }

    [PunRPC]
    private void AddFishermanBoatRpc(string name, bool isMale, int trait, int traitLevel)
    {
        // Resetting here makes all clients restart the timer together.
        elapsed = 0f;
        // The fisherman goes into the first empty slot; if all slots are full, nothing is stored
        // and only the display refreshes.
        for (int i = 0; i < boatSettlers.Length; ++i)
        {
            if(boatSettlers[i] == null)
            {
                boatSettlers[i] = new BoatSettler[]
                {
                    new BoatSettler(name, isMale, trait, traitLevel, skinColor),
                };
                break;
            }
        }
        UpdateCharacterBtns();
    }

    public void ClickedRecruitButton(CharacterButton cb)
    {
        for (int i = 0; i < characterBtns.Length; ++i)
        {
            if(cb == characterBtns[i])
            {
                if (boatSettlers[i] != null)
                {
                    // The character is spawned only on the clicking client, while clearing the
                    // slot goes out to all clients.
                    if(CharacterManager.instance)
                    {
                        CharacterManager.instance.spawnNewCharacter(boatSettlers[i][0].name, boatSettlers[i][0].isMale, boatSettlers[i][0].traitType, boatSettlers[i][0].traitLevel, skinColor, 0f, 7);
                    }
                    PhotonView.Get(Toolbox.instance).RPC("RecruitFishermanBoatRpc", RpcTarget.All, i);
                    return;
                }
                else
                {
                    Debug.LogError("boatSettlers[" + i + "] is null!");
                    return;
                }
            }
        }
    }

    public void ClickedDismissButton(CharacterButton cb)
    {
        for (int i = 0; i < characterBtns.Length; ++i)
        {
            if (cb == characterBtns[i])
            {
                PhotonView.Get(Toolbox.instance).RPC("RemoveFishermanBoatRpc", RpcTarget.All, i);
                return;
            }
        }
    }

    [PunRPC]
    private void RecruitFishermanBoatRpc(int boatIndex)
    {
        // The recruited fisherman leaves the boat before it turns 180 degrees about world Y; the
        // refresh that follows sets the now-empty slot's boat to leave.
        boats[boatIndex].HideAllFishermen();
        boats[boatIndex].transform.Rotate(new Vector3(0, 180f, 0), Space.World);
        boatSettlers[boatIndex] = null;
        UpdateCharacterBtns();
    }

    [PunRPC]
    private void RemoveFishermanBoatRpc(int boatIndex)
    {
        // A dismissed fisherman's boat is turned and cleared without HideAllFishermen, so its
        // passengers stay visible as it leaves.
        boats[boatIndex].transform.Rotate(new Vector3(0, 180f, 0), Space.World);
        boatSettlers[boatIndex] = null;
        UpdateCharacterBtns();
    }

    [ContextMenu("UpdateCharacterBtns + UpdateBoatVisibility")]
    void UpdateCharacterBtns()
    {
        // Boats are refreshed even when no panel exists yet, so slot changes always reach the
        // boats.
        UpdateBoatVisibility();

        if (uiPanel == null)
        {
            return;
        }

        int i = 0;
        foreach (CharacterButton characterButton in characterBtns)
        {
            // Buttons line up with slots by position, so there must be no more buttons than the
            // four slots.
            if (boatSettlers[i] != null)
            {
                BoatSettler fisherman = boatSettlers[i][0];

                // The button takes a DeadSettlerData, so the fisherman is copied into one with no
                // item.
                DeadSettlerData deadSettlerData = new DeadSettlerData(fisherman.name, ItemType.Num_NONE, fisherman.isMale, 0);
                List<Trait> traits = new List<Trait>();
                // A fisherman without a trait gets an empty trait list.
                if (fisherman.traitType != (int)TraitType.Nothing)
                {
                    traits.Add(new Trait(fisherman.traitType, fisherman.traitLevel, false));
                }
                deadSettlerData.traits = traits;

                characterButton.SetFishermanCharacter(deadSettlerData);
                characterButton.gameObject.SetActive(true);
            }
            else
            {
                characterButton.gameObject.SetActive(false);
            }

            i++;
        }

        // The locked placeholder shows while the shack level keeps the slot limit below four.
        uiPanel.lastLockedCharacterPanel.SetActive(maxSettlers < boatSettlers.Length);
        uiPanel.instaFillBtn.gameObject.SetActive(Game.current.developerMode);
    }

    public void TogglePanel()
    {
        if (uiPanel == null)
        {
            // Instantiate ui
            uiPanel = Instantiate(uiPanelPrefab, uiContainer);
            uiPanel.transform.localPosition = Vector3.zero;

            characterBtns = uiPanel.GetComponentsInChildren<CharacterButton>();

            // The insta-fill button calls AddNewFisherman directly, skipping both the timer and
            // the master check; listeners and characterBtns are set only when the panel is
            // created.
            uiPanel.instaFillBtn.onClick.AddListener(AddNewFisherman);
            uiPanel.closeBtn.onClick.AddListener(TogglePanel);
        }
        else
        {
            // Later calls only flip the existing panel's visibility.
            uiPanel.gameObject.SetActive(!uiPanel.gameObject.activeSelf);
        }

        // The contents are refreshed only when the panel ends up visible.
        if (uiPanel.gameObject.activeSelf)
        {
            UpdateCharacterBtns();
        }
    }
}
