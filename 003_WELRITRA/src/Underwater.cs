/*
 * Switches the player between the land world and the underwater world, which is decided purely by
 * the player's height. Teleporting swaps the player between remembered land and sea positions.
 * UpdateUnderwaterEffects then flips lighting, fog, the camera, music, building visibility and the
 * lazily created UnderwaterGroup. Update repairs the visuals whenever height and effects disagree.
 * The class also owns the power cap, the per-tick pollution drain and the one-time submarine build
 * shared through Photon RPC.
 */
using UnityEngine;
using System.Collections;
using NaughtyAttributes;
using Photon.Pun;

public class Underwater : MonoBehaviour
{
    [Header("Components"), SerializeField]
    public UnityEngine.AI.OffMeshLink offMeshLink;
    public UnderwaterUI underwaterUI;
    public BotManager botManager;
    [Tooltip("Objs that disappear when underwater"), SerializeField] public GameObject[] landOnlyObjs;
    public GameObject submarine;
    public UnderwaterGroup underwaterGroupPrefab;
    public UnderwaterGroup underwaterGroup;
    public MeshRenderer seaFloor;

    [Header("Game Design"), SerializeField] public float humanUnderwaterWalkSpeed = 0.5f;
    [SerializeField] public float botCarryItemWalkSpeed = 0.5f;
    
    [Header("Design")]
    [Tooltip("At this value, pollution negatively affects farms."), SerializeField] public int baseMaxPollution = 1000;
    /// <summary>
    /// The cap is base plus bonus, so 1000 plus a 250 bonus gives 1250.
    /// </summary>
    public int maxPollution => baseMaxPollution + bonusMaxPollution;
    public int bonusMaxPollution;

    public const float UNDERWATER_Y = -5f;

    public bool defaultUnderwater;
    /// <summary>
    /// Every underwater check reads the player's current y, so any move to -5 or below counts, not
    /// just a teleport.
    /// </summary>
    public bool isUnderwater => Toolbox.instance.player.transform.position.y <= UNDERWATER_Y;
    /// <summary>
    /// True only when the group exists and is active; Update compares this with isUnderwater.
    /// </summary>
    public bool isUnderwaterEffectsCurrentlyOn => underwaterGroup != null && underwaterGroup.gameObject.activeSelf;
    
    private Vector3 previousLandPos = new Vector3(0,0,0);
    /// <summary>
    /// The starting sea position has a y of -10, below UNDERWATER_Y, so the first trip from land
    /// lands underwater. The land position starts at the origin.
    /// </summary>
    private Vector3 previousUnderwaterPos = new Vector3(2,-10,1);

    public float maxPower;
    private int previousIsland;

    private bool hasInitialized;

    public void Initialize()
    {
        // The flag is set only at the end, so a second call does nothing.
        if (hasInitialized)
            return;
        
        if (defaultUnderwater && !isUnderwater)
            TeleportBetweenLandAndSea();
        
        var buildingManager = Toolbox.instance.buildingManager;
        // Only the master or single player places the first ore patch, and only when its cell is
        // empty, so it isn't built twice. This step is skipped when isFairfrozen is set.
        if (PhotonManager.IsMasterOrSinglePlayer && !Game.current.isFairfrozen && !buildingManager.checkIfGridHasBuilding(Game.positionOfFirstOrePatch))
        {
            buildingManager.Build(BuildingType.Mineral_Patch, Game.positionOfFirstOrePatch, 0, 0);
        }
        RecalculateMaxPower();

        // Restores the submarine on load for games where it was already built.
        if (Game.current.hasBuiltSubmarine)
            BuildSubmarine();
        
        hasInitialized = true;
    }

    void Start()
    {
        UpdateUnderwaterEffects();
    }
    
    // The idle adventure's names: its fishing scene is this underwater side.
    public GameObject underwaterCanvas => underwaterUI.gameObject;

    public void ToggleEnvironment()
    {
        TeleportBetweenLandAndSea();
    }

    [Button]
    public void TeleportBetweenLandAndSea()
    {
        // Travel is blocked while the player rides a boat. A character that is already underwater
        // is respawned before the message shows.
        if (PlayerBoat.instance.isRidingBoat)
        {
            if (Toolbox.instance.player.character.isUnderwater)
                Toolbox.instance.player.Respawn(0);

            MessageScript.instance.DisplayMessageWithKey("Cannot take the submarine while riding a boat.", "", "", 2f);
            return;
        }

        if (Toolbox.instance.player.jetpack.isFlying)
            Toolbox.instance.player.jetpack.StopFlying();
        
        Toolbox.instance.player.character.StopInteracting();
        // Each direction saves the current spot before teleporting, so the next call returns
        // there. Going down also stores the island index, and island 0 is used underwater.
        if (isUnderwater)
        {
            previousUnderwaterPos = Toolbox.instance.player.transform.position;
            Toolbox.instance.player.Teleport(previousLandPos);
            Toolbox.instance.player.SetIsland(previousIsland);
        }
        else
        {
            previousLandPos = Toolbox.instance.player.transform.position;
            previousIsland = Game.current.currentIsland;
            Toolbox.instance.player.Teleport(previousUnderwaterPos);
            Toolbox.instance.player.SetIsland(0);
            Toolbox.instance.player.character.isOnDanceFloor = 0;
        }

        // Effects are refreshed after the move because isUnderwater is read from the new position.
        UpdateUnderwaterEffects();
        Toolbox.instance.UpdateCanvasEnabled();
    }

    public void UpdateUnderwaterEffects()
    {
        // The group is created the first time the player is underwater and only toggled after
        // that.
        if (isUnderwater && underwaterGroup == null)
            underwaterGroup = Instantiate(underwaterGroupPrefab);
        if (underwaterGroup)
            underwaterGroup.gameObject.SetActive(isUnderwater);
        
        BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();
        DoveManager.instance.UpdateDoveVisibility();
        
        Toolbox.instance.sun.GetComponent<Light>().shadows = isUnderwater ? LightShadows.None : LightShadows.Hard;
        RenderSettings.fog = isUnderwater;
        Camera.main.clearFlags = isUnderwater ? CameraClearFlags.SolidColor : CameraClearFlags.Skybox;
        foreach(var obj in landOnlyObjs)
            obj.SetActive(!isUnderwater && !Toolbox.instance.player.character.isInSpace);

        Toolbox.instance.player.character.accessoryManager.UpdateHelmetVisibility();
        UpdateBuildingRenderingStates();
        seaFloor.enabled = isUnderwater;

        if (isUnderwater)
            MusicPlayer.instance.PlayMusic(4, true, false, false);
        else
            Toolbox.instance.playDefaultMusic(true);
    }
    
    public void UpdateBuildingRenderingStates()
    {
        foreach(BuildingScript b in Toolbox.instance.buildingManager.buildings)
        {
            // Hiding buildings overrides everything else. Otherwise a building renders when its
            // zone matches the player's: underwater, on land, in the air or in space. Land and air
            // buildings both show when the character is on land or in the air.
            if (SaveLoad.settings.HideBuildings)
                b.SetRendering(false);
            else if (b.isUnderwater && isUnderwater)
                b.SetRendering(true);
            else if (b.isOnLand && Toolbox.instance.player.character.isOnLandOrInAir)
                b.SetRendering(true);
            else if (b.isInAir && Toolbox.instance.player.character.isOnLandOrInAir)
                b.SetRendering(true);
            else if (b.isInSpace && Toolbox.instance.player.character.isInSpace)
                b.SetRendering(true);
            else
                b.SetRendering(false);
        }

        foreach (var deck in Toolbox.instance.buildingManager.decks)
        {
            // Decks show only above water, and only when buildings aren't hidden.
            deck.buildingScript.SetRendering(!SaveLoad.settings.HideBuildings && !isUnderwater);
        }
    }

    public void RecalculateMaxPower()
    {
        // The cap is a base of 100 plus each power building's storage, times the trait multiplier.
        // For example, two 50-unit stores with a 1.5 multiplier give (100 + 100) × 1.5 = 300.
        // Stored power above the new cap is cut down to it.
        maxPower = 100f;
        foreach(BuildingScript b in Toolbox.instance.buildingManager.buildings)
        {
            if(b.data.storageType == ResourceType.Power)
                maxPower += b.storageAmt;
        }

        maxPower *= TraitBonuses.MaxPowerStorageMult;
        
        if (Game.current.power > maxPower)
            Game.current.power = maxPower;
    }

    public float minPollution => 0;

    KewiManager kewiManager;

    public void Tick()
    {
        // Each tick drains 1 pollution plus the kewi reduction, with a floor at minPollution (0).
        Game.current.pollution -= 1f;

        if (kewiManager == null)
            kewiManager = Toolbox.instance.birdManager.kewiManager;
        
        Game.current.pollution -= kewiManager.pollutionReductionPerSec;
        
        if(Game.current.pollution < minPollution)
            Game.current.pollution = minPollution;

        // Gains are measured before power is capped below, so a gain past the cap still shows in
        // the UI for this tick.
        underwaterUI.powerGainedInPreviousTick = Game.current.power - underwaterUI.powerPreviousTick;
        underwaterUI.pollutionGainedInPreviousTick = Game.current.pollution - underwaterUI.pollutionPreviousTick;
        
        if(Game.current.power > maxPower)
            Game.current.power = maxPower;
        // This ceiling of 9999 is separate from maxPollution.
        if(Game.current.pollution > 9999)
            Game.current.pollution = 9999;

        underwaterUI.Tick();
        // The UI and the bots tick only after the values are final.
        botManager.Tick();
    }

    void Update()
    {
        if (Application.isEditor)
        {
            // A shortcut that only works in the editor.
            if (Input.GetKeyDown(KeyCode.F12))
            {
                TeleportBetweenLandAndSea();
            }
        }

        if (underwaterGroup != null && underwaterGroup.submarineUnderwaterMovable.activeSelf)
        {
            // While the movable submarine is active, the player is pinned to it every frame, so
            // isUnderwater follows the submarine's height.
            Toolbox.instance.player.transform.position = underwaterGroup.submarineUnderwaterMovable.transform.position;
        }

        // Catches height changes that bypassed TeleportBetweenLandAndSea, logging them before
        // rebuilding the visuals.
        if (isUnderwater != isUnderwaterEffectsCurrentlyOn)
        {
            Debug.LogError("Error: Desync occured and had to manually update underwater visuals!" +
                           "\nPlayer.isUnderwater:" + isUnderwater + "|versus|isUnderwaterEffectsCurrentlyOn:" + isUnderwaterEffectsCurrentlyOn);
            UpdateUnderwaterEffects();
        }
    }

    public void BuildSubmarineForFirstTime()
    {
        // Offline, the RPC method is called directly with an empty name. Online, the RPC goes to
        // all clients, including this one, with the nickname, and a chat story line is posted
        // locally.
        if (PhotonNetwork.OfflineMode)
        {
            BuildSubmarineForFirstTimeRpc("");
            MessageScript.instance.DisplayMessageWithKey("You have built yourself a Submarine!", "", "", 2f);
        }
        else
        {
            PhotonView.Get(this).RPC("BuildSubmarineForFirstTimeRpc", RpcTarget.All, PhotonNetwork.NickName);
            Chat.instance.displayMessage(2, Chat.MessageType.Story, "<color=yellow>" + PhotonNetwork.NickName + "</color>");
        }
    }

    [PunRPC]
    void BuildSubmarineForFirstTimeRpc(string playerName)
    {
        // Online clients show the builder's name; offline, the caller has already shown its own
        // message.
        if (!PhotonNetwork.OfflineMode)
            MessageScript.instance.DisplayMessageWithKey("{0} has built a Submarine!", playerName, "", 2f);

        Game.current.hasBuiltSubmarine = true;
        
        // Camera 3 stays on for five seconds until the coroutine below resets it.
        Toolbox.instance.setCamera(3, true, false);
        StartCoroutine(ResetCameraAfterDurationCR());
        
        BuildSubmarine();
    }

    IEnumerator ResetCameraAfterDurationCR()
    {
        float duration = 5f;
        yield return new WaitForSeconds(duration);
        Toolbox.instance.resetCamera();
    }

    public void BuildSubmarine()
    {
        // Turns on the submarine and its off-mesh link; this runs on the first build and again on
        // load.
        submarine.SetActive(true);
        offMeshLink.gameObject.SetActive(true);
    }
}
