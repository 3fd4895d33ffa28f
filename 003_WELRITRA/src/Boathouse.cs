/*
 * Central controller for the boathouse scene: it wires scene singletons, sets up Photon (falling
 * back to a one-player offline room), shares a random seed, and switches the scene between home
 * mode and an expedition. Awake prepares the inventories, the map and the shared food data, and
 * Start loads expedition progress and applies the current mode. OnExpeditionStartOrEnd is the one
 * place where inventory, dock, boat rotation, build tabs and music follow the isRoguelike and
 * isOnFishingExpedition flags. RPC methods arrive through the PhotonView, and Update routes the
 * cancel key to the topmost UI layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DamageNumbersPro;
using UnityEngine.AI;
using Photon.Pun;
using Cinemachine;
using UnityEngine.UI;
using NaughtyAttributes;
using Photon.Realtime;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;

public class Boathouse : MonoBehaviour
{
    /// <summary>
    /// Set in Awake together with BH.instance, so other scripts can reach the boathouse through
    /// either.
    /// </summary>
    public static Boathouse instance;

    public BoatUIManager uiManager;
    public KWS.WaterSystem waterSystem;
    public PhotonManager photonManager;
    public LootManager lootManager;
    public RogueBoat rogueBoat;
    public RogueMap rogueMap;
    public BoathouseUpgrades rogueUpgrades;
    public PhotonView photonView;
    public Inventory mainInventory;
    public Collider collider;
    public CafeManager cafeManager;
    public CafeCanvas cafeCanvas;
    public MouseOrbitImproved mouseOrbitImproved;
    public ObjectivesManager objectivesManager;
    public CharacterManager characterManager;
    public HouseManager houseManager;
    public cakeslice.OutlineEffect camOutline;
    public PlaceObjects placeObjects;
    public SaveLoadExpedition saveLoadExpedition;

    /// <summary>
    /// Awake forces these cheat flags off outside the Unity editor; in Start, skipDialogs unlocks
    /// every build category and addItems grants items.
    /// </summary>
    [Header("Cheats")]
    public bool skipDialogs;
    public bool canTravelAnywhere;
    public bool addItems;
    public bool respawnPlayerIfFallIntoWater = true;

    [Header("World Objects")]
    public Transform visualBoatEntity;
    public GameObject dockPivot;
    public Transform fountain;
    public GameObject invisibleWallGroup;

    [Header("Prefabs")]
    public GameObject roosterPrefab;
    public GameObject henPrefab;
    public GameObject chickPrefab;
    public GameObject sheepPrefab;
    public GameObject crocodilePrefab;

    [Header("Assigned at runtime")]
    public PlayerScript player;
    [ReadOnly] public RogueMapUI rogueMapUI;

    [Header("Fishing Expedition")]
    public bool isOnFishingExpedition;
    /// <summary>
    /// True only during a fishing expedition; a roguelike expedition alone does not make travel
    /// free.
    /// </summary>
    public bool noTravelCost { get { return isOnFishingExpedition; } }

    [Header("Optional")]
    public Button saveButton;
    public Button deleteButton;

    /// <summary>
    /// With isOnFishingExpedition this decides the mode OnExpeditionStartOrEnd applies;
    /// StartExpedition sets exactly one of the two.
    /// </summary>
    public bool isRoguelike;

    /// <summary>
    /// Looked up in Start and used by the save button to write the game file.
    /// </summary>
    private LoadGameFile lgf;

    void Awake()
    {
        BH.instance = instance = this;
        mainInventory.Initialize();
        rogueBoat.inventory.Initialize();
        PlaceObjects.instance = placeObjects;
        CanvasGlobal.instance.settingButton.SetActive(false);
        rogueMap.Initialize();

        if (!Application.isEditor)
            skipDialogs = canTravelAnywhere = addItems = false;

        if (dockPivot == null)
            dockPivot = GameObject.Find("DockPivot*");

        // Without a connection the game runs in Photon offline mode. When connected, only the
        // master client picks a seed and sends it to every client, itself included.
        if (!PhotonNetwork.IsConnected)
            PhotonNetwork.OfflineMode = true;
        else if (PhotonNetwork.IsMasterClient)
            photonView.RPC("SyncSeedAndSavefileRpc", RpcTarget.All, Random.Range(0, 1000));

        // Offline mode still needs a room for RPCs; this one holds a single player.
        if (PhotonNetwork.OfflineMode && !PhotonNetwork.InRoom)
            PhotonNetwork.CreateRoom("SinglePlayerRoom", new RoomOptions { MaxPlayers = 1, CleanupCacheOnLeave = true });

        if (Game.current is null)
        {
            Debug.Log("Game.current is null");
        }
        cafeManager.materials = Game.current.materials;
        // A missing or empty food array becomes 16 zeroes. cafeManager holds the same array
        // reference, so its changes land directly in Game.current.
        if (Game.current.food is null || Game.current.food.Length == 0)
        {
            Game.current.food = new int[16];
        }
        cafeManager.food = Game.current.food;

        // Roguelike runs open the build menu on the Resources category.
        if (isRoguelike)
            cafeCanvas.propButtonManager.defaultCategoryOnStart = FurnitureCategory.Resources;
    }

    /// <summary>
    /// Another player's fishing line shows on this player's screen while they fish; it is only
    /// drawn, so nothing is kept here.
    /// </summary>
    [PunRPC]
    public void ShowBlueLineRpc(int actorNumber, int fishViewId)
    {
    }

    [PunRPC]
    public void HideBlueLineRpc(int actorNumber)
    {
    }

    [PunRPC]
    public void MakeFishDisappearRpc(int fishViewId)
    {
        // Forwarded to the fishing minigame, which does the actual removal.
        rogueBoat.fishingMinigame.MakeFishDisappearRpc(fishViewId);
    }

    [PunRPC]
    void SyncSeedAndSavefileRpc(int seed)
    {
        // Every client seeds UnityEngine.Random with the same value (say 417), so later Random
        // calls give matching results as long as they happen in the same order.
        Random.InitState(seed);
    }

    [PunRPC]
    public void ActivateFountainWaterRpc()
    {
        // Enables each direct child of the fountain transform.
        foreach (Transform t in fountain)
        {
            t.gameObject.SetActive(true);
        }
    }

    void Start()
    {
        // Parenting to the visual boat makes the player move and rotate with it.
        player.transform.SetParent(visualBoatEntity);

        saveLoadExpedition.LoadExpeditionProgress();
        lgf = FindObjectOfType<LoadGameFile>();
        if (saveButton != null) saveButton.onClick.AddListener(ClickedSaveButton);
        if (deleteButton != null) deleteButton.onClick.AddListener(() => PlaceObjects.instance.DeleteAllObjects());

        cafeCanvas.propButtonManager.UpdateCategoryTabButtonsVisibility(isRoguelike);

        // Applies the saved mode before any questline starts.
        OnExpeditionStartOrEnd();
        // The questline is activated only after the end of this frame, once every Start in the
        // scene has run.
        StartCoroutine(StartEndCR());

        // Housing capacity is recomputed after every build and every delete, and once now for the
        // initial layout.
        PlaceObjects.instance.onBuildObject += (po) => { houseManager.RecalculateMaxHousingBoathouse(); };
        PlaceObjects.instance.onDeleteObject += (po) => { houseManager.RecalculateMaxHousingBoathouse(); };

        houseManager.RecalculateMaxHousingBoathouse();

        if (skipDialogs)
            cafeCanvas.propButtonManager.ShowAllCategoriesCheat();
        if (addItems)
            CheatAddItems();
    }

    [Button]
    void CheatAddItems() 
    {
        mainInventory.GainHundredOfEveryItemCheat();
        rogueBoat.inventory.GainHundredOfEveryItemCheat();
    }

    IEnumerator StartEndCR()
    {
        yield return new WaitForEndOfFrame();
        objectivesManager.ActivateQuestline(6);
    }

    void Update()
    {
        // A single cancel press is handled by the first matching layer: placement, map, characters
        // panel, savefile manager, selected character, and otherwise the settings panel.
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.cancel))
        {
            if (PlaceObjects.instance != null && (PlaceObjects.instance.selectedObj != null || PlaceObjects.instance.isMovingObj || PlaceObjects.instance.showingGhost))
                PlaceObjects.instance.PressEscape();
            else if (uiManager.rogueMapUiContainer.isOpen)
                uiManager.rogueMapUiContainer.Close();
            else if (uiManager.charactersPanel != null && uiManager.charactersPanel.isOpen)
                uiManager.charactersPanel.close();
            else if (CanvasGlobal.instance.savefileManager.isOpen)
                CanvasGlobal.instance.savefileManager.Close();
            else if (CharacterManager.instance.selectedCharacter != null)
                CharacterManager.instance.deselectCharacter();
            else
                CanvasGlobal.instance.settingsPanel.Toggle();
        }

        // Editor-only shortcut for developer mode.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Backspace))
            CanvasGlobal.instance.settingsPanel.toggleDeveloperMode();

        if (Input.GetKeyDown(SaveLoad.shortcutKeys.characterPanelKey))
            uiManager.ToggleCharactersPanel(false);
    }

    public void DeselectEverything()
    {
        PlaceObjects.instance.DeselectObject();
        if (CharacterManager.instance.selectedCharacter != null)
            CharacterManager.instance.deselectCharacter();
    }

    void ClickedSaveButton()
    {
        // The prop layout and expedition progress are stored before lgf.SaveFile runs.
        MessageScript.instance.displayMessage("Saved", 2);

        PlaceObjects.instance.propGroup.saveLoadProps.SaveObjects();
        saveLoadExpedition.SaveExpeditionProgress();
        lgf.SaveFile();
    }

    public void OnExpeditionStartOrEnd()
    {
        // Inventory.instance points at the boat inventory during a roguelike run and at the main
        // inventory otherwise; only the active one is open.
        if (isRoguelike)
        {
            Inventory.instance = rogueBoat.inventory;
            mainInventory.Close();
            rogueBoat.inventory.open();
        }
        else
        {
            Inventory.instance = mainInventory;
            mainInventory.open();
            rogueBoat.inventory.Close();
        }

        // Dock and boat return to a fixed pose on every mode change, with the dock at -90 degrees
        // around y.
        dockPivot.transform.localEulerAngles = new Vector3(0, -90, 0);
        UpdateWallGroupColliderVisibility();
        visualBoatEntity.transform.rotation = Quaternion.identity;
        // The idle rotation runs only during an expedition and only offline.
        visualBoatEntity.GetComponent<IdleRotateAnimationScript>().enabled = isRoguelikeOrFishingExpedition && PhotonNetwork.OfflineMode;

        cafeCanvas.propButtonManager.UpdateCategoryTabButtonsVisibility(isRoguelike);
        cafeCanvas.propButtonManager.SelectCategory(isRoguelike ? FurnitureCategory.Resources : cafeCanvas.propButtonManager.defaultCategoryOnStart);

        // Random.Range with integers excludes the upper bound, so home mode plays a track index
        // from 18 to 21.
        if (isRoguelikeOrFishingExpedition)
            MusicPlayer.instance.PlayDefaultMusicTrack(true);
        else
            MusicPlayer.instance.PlayMusic(Random.Range(18, 22));
    }

    public void UpdateWallGroupColliderVisibility()
    {
        // While the boat is stopped at an encounter that asks for it, the invisible walls are
        // removed; otherwise they exist only during an expedition.
        if (!rogueBoat.isTravellingToDestination && rogueBoat.currentEncounter.disableBoatInvisibleCollidersDuringEncounter)
            invisibleWallGroup.SetActive(false);
        else
            invisibleWallGroup.SetActive(isRoguelikeOrFishingExpedition);
    }

    [PunRPC]
    public void SailOutToSeaAndBeginRoguelikeRpc(int playerActorNumber)
    {
        // Per-run counters reset before the expedition begins, and the run starts with one warp.
        Game.current.currentMapDestinationBtnArrayIndex = 0;

        // The chat announcement is shown only in online play.
        if (!PhotonNetwork.OfflineMode)
        {
            SmartData m = new SmartData { playerName = PhotonNetwork.OfflineMode ? Game.current.savefileName : photonManager.GetCharacter(playerActorNumber).photonPlayer.NickName };
            Chat.instance.displayMessageLocal(Smart.Format("{playerName} started an expedition.", m));
        }
        rogueBoat.GainResourcesAndRefillHP();

        rogueBoat.totalDistanceToNextEncounter = rogueBoat.currentPathDistanceTravelled = 0;
        Game.current.currentMapDestinationBtnArrayIndex = 0;
        Game.current.combatEncountersBeaten = 0;
        Game.current.warpsLeft = 1;

        // rogueMapUI is assigned at runtime and may still be empty, hence the check.
        if (rogueMapUI)
        {
            rogueMapUI.isNextTravelFree = false;
            rogueMapUI.showConfirmationPopupBeforeReturningToSafehaven = true;
        }
        StartExpedition(playerActorNumber);

        // The map opens after StartExpedition has switched the scene into expedition mode.
        uiManager.rogueMapUiContainer.Open();
    }

    public void EndFishingExpedition()
    {
        isOnFishingExpedition = false;
        OnExpeditionStartOrEnd();
    }

    public bool isRoguelikeOrFishingExpedition { get { return isRoguelike || isOnFishingExpedition; } }

    public void StartExpedition(int playerActorNumber)
    {
        // The game data flag chooses between a roguelike run and a fishing expedition; the other
        // flag is left unchanged.
        if (Main.instance.gameData.hasBoathouseRoguelikeExpeditions)
            isRoguelike = true;
        else
            isOnFishingExpedition = true;

        OnExpeditionStartOrEnd();

        // The dock's rotate script runs for 0.94 seconds and is then switched off by the coroutine
        // below.
        GameObject.Find("DockPivot*").GetComponent<RotateScript>().enabled = true;
        StartCoroutine(DisableDockPivotRotateScriptCR());
    }

    IEnumerator DisableDockPivotRotateScriptCR()
    {
        yield return new WaitForSeconds(0.94f);
        dockPivot.GetComponent<RotateScript>().enabled = false;
    }

    public IEnumerator CloseRogueMapCR()
    {
        // Closing waits until the end of the frame.
        yield return new WaitForEndOfFrame();
        uiManager.rogueMapUiContainer.Close();
    }

}
