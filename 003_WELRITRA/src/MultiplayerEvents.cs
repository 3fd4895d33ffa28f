/*
 * Sends and receives the room-wide game events used in multiplayer over Photon. Each public sender
 * packs its arguments into an object array in a fixed order. It then raises a reliable event with
 * a byte code, sent to all clients including itself, to the others only, or to the master client
 * only. OnEvent, registered while the component is enabled, matches the code, unpacks the array by
 * the same positions and calls the local game managers. For the whole-save sync, the master
 * serializes a trimmed copy of Game.current to a Base64 string, and other clients replace their
 * Game.current with the decoded copy the first time they accept one.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class MultiplayerEvents : MonoBehaviour, IOnEventCallback {
    /// <summary>
    /// Awake assigns this on every MultiplayerEvents that wakes, so the last one to wake is the one
    /// all senders and other scripts reach; nothing here clears it.
    /// </summary>
    public static MultiplayerEvents instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Encodes a Game with BinaryFormatter into a memory stream and returns the bytes as Base64, so
    /// the whole save can travel as a single string inside an event payload; Serialize throws if
    /// Game reaches a type not marked serializable, which syncAllClientsToMasterCurrentGame
    /// catches.
    /// </summary>
    public string convertGameToString(Game obj) {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();
        bf.Serialize(ms, obj);
        return Convert.ToBase64String(ms.ToArray());
    }

    /// <summary>
    /// Reverses convertGameToString: decodes the Base64 text and deserializes it back to a Game.
    /// Invalid Base64 throws FormatException and a payload that is not a Game throws on the cast;
    /// nothing here catches either, so the exception rises into OnEvent.
    /// </summary>
    public Game convertStringToGame(string obj) {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream(Convert.FromBase64String(obj));
        return (Game)bf.Deserialize(ms);
    }

    /// <summary>
    /// Packs the building type as its int value, then the position, then the Y rotation, in that
    /// order, and sends them under code 1 to every client including this one.
    /// </summary>
    public void build(BuildingType buildingType, Vector3 position, int rotationY) {
        object[] data = new object[] { (int)buildingType, position, rotationY };
        PhotonNetwork.RaiseEvent (MoveUnitsToTargetPositionEventCode, data, defaultRaiseEventOptions, SendOptions.SendReliable);
    }

    /// <summary>
    /// Uses the default options, which reach every client including the sender, so the starting
    /// client also runs StartResearch through OnEvent; slot 0 is the research index and slot 1 the
    /// username.
    /// </summary>
    public void startResearch(int index, string usernameWhoStartedIt) {
        object[] data = new object[] { index, usernameWhoStartedIt };
        PhotonNetwork.RaiseEvent(StartResearchEventCode, data, defaultRaiseEventOptions, SendOptions.SendReliable);
    }

    /// <summary>
    /// Every client, the sender included, calls CompleteResearch with slot 0 when this arrives.
    /// </summary>
    public void completeCurrentResearch(int research) {
        object[] data = new object[] { research };
        PhotonNetwork.RaiseEvent(CompleteResearchEventCode, data, defaultRaiseEventOptions, SendOptions.SendReliable);
    }

    /// <summary>
    /// These codes are shared by the senders above and OnEvent, so each must stay unique; Photon
    /// reserves codes from 200 upward for its own events, so new codes belong below that.
    /// </summary>
    public const byte MoveUnitsToTargetPositionEventCode = 1;  // Code for our Move Units To Position event
    public const byte StartResearchEventCode = 2;
    public const byte CompleteResearchEventCode = 3;
    public const byte getMasterCurrentGameEC = 4;
    public const byte spawnCharacterEC = 5;
    public const byte expelAllPlayersEC = 6;
    public const byte buildPierEC = 7;
    public const byte setIsRainingEC = 8;
    public const byte spawnNewSettlerBoatEC = 9;
    public const byte leaveBoatEC = 10;
    public const byte lightningStrikeEC = 11;
    public const byte spawnNewTraderBoatEC = 12;
    public const byte dismissTraderBoatEC = 13;
    public const byte fixLighthouseEC = 14;
    public const byte lightningStrikeBuildingEC = 15;
    public const byte spawnNewSeagullEC = 16;
    public const byte spawnClownfishEC = 17;

    // --------------------------- downloading current game data ---------------------------
    public void syncAllClientsToMasterCurrentGame() {
        // The screenshot, the building, character, job and parrot save arrays and the cabin
        // furniture list are reassigned on the object returned by Clone, not on Game.current,
        // which leaves them out of the payload sent to joining clients.
        Game copyGame = Game.current.Clone();
        copyGame.screenshot = "";
        copyGame.buildingSaveDatas = new BuildingSaveData[0];
        copyGame.characterSaveDatas = new CharacterSaveData[0];
        copyGame.jobSaveDatas = new JobSaveData[0];
        copyGame.parrotSaveDatas = new ParrotSaveData[0];
        copyGame.furnitureListCabin = new List<FurnitureObject>();

        // Serialization and RaiseEvent share one try, so a failure in either shows an error popup
        // and a message and writes two log lines instead of throwing to the caller. Nothing is
        // retried, so receivers only get the state on a later call.
        try {
            object[] data = new object[] { convertGameToString(copyGame) };
            // ReceiverGroup.Others keeps the master from receiving its own state; receivers accept
            // it only from the current master, as OnEvent checks.
            PhotonNetwork.RaiseEvent(getMasterCurrentGameEC, data, new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
        } catch (Exception e) {
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
            MessageScript.instance.displayMessageDirectly("Error: " + e.ToString());
            Debug.LogError(e.ToString());
            Debug.LogError("WELRITRA: is the game savefile size too huge?");
        }
    }


    // --------------------------- spawn in new players ---------------------------
    public void spawnCharacter(string name, bool isMale, int traitType, int traitLevel, int skinColor, float cloneDuration, int spawnLocation) {
        // Sent only to the master, which runs spawnNewCharacterOnMaster. The seven slots must keep
        // this order because the handler casts them by position: slot 5 is the float clone
        // duration, the rest are string, bool or int.
        object[] data = new object[] { name, isMale, traitType, traitLevel, skinColor, cloneDuration, spawnLocation };
        PhotonNetwork.RaiseEvent(spawnCharacterEC, data, new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);
    }

    // --------------------------- expel players ---------------------------
    public void expelAllPlayers() {
        // Empty payload to every client except the sender; each receiver only activates its expel
        // panel.
        PhotonNetwork.RaiseEvent(expelAllPlayersEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
    }



    // --------------------------- building pier for the first time ---------------------------
    public void buildPierForTheFirstTime() {
        // Reaches all clients, the caller too, so every client builds the pier through the same
        // handler.
        PhotonNetwork.RaiseEvent(buildPierEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }


    // --------------------------- set is raining ---------------------------
    public void setIsRaining(bool isRaining) {
        // Others only, so the calling client never receives this event and SetIsRaining runs only
        // on the rest.
        PhotonNetwork.RaiseEvent(setIsRainingEC, new object[] { isRaining }, new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
    }

    // --------------------------- spawn new boats ---------------------------

    public void spawnNewSettlerBoat(int boatType, string[] names, bool[] isMales, int[] traits, int[] traitLevels, int[] skinColors) {
        // Parallel arrays: index i of names, isMales, traits, traitLevels and skinColors describes
        // one settler. All of them go to every client including this one, which passes them to
        // spawnNewSettlerBoatLocally.
        object[] data = new object[] { boatType, names, isMales, traits, traitLevels, skinColors };
        PhotonNetwork.RaiseEvent(spawnNewSettlerBoatEC, data, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    public void spawnNewSeagull() {
        // Sent only to the master, which spawns TraitBonuses.SeagullCountFromSeagullRaft seagulls
        // around its own local player, so the spawn spot follows the master's character rather
        // than the requester's.
        PhotonNetwork.RaiseEvent(spawnNewSeagullEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);

    }

    public void spawnNewClownfish() {
        // Same master-only path as spawnNewSeagull, spawning TraitBonuses.ClownfishCountFromWhale
        // clownfish around the master's player.
        PhotonNetwork.RaiseEvent(spawnClownfishEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);

    }

    public void leaveBoat(int[] settlerRecruitedIndexes, int boatIndexToLeave) {
        // Slot 0 is the array of recruited settler indexes and slot 1 the boat index; every client
        // including the sender passes them to leaveBoat.
        object[] data = new object[] { settlerRecruitedIndexes, boatIndexToLeave };
        PhotonNetwork.RaiseEvent(leaveBoatEC, data, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);

    }

    // --------------------------- lightning strikes ---------------------------
    public void lightningStrike(int playerToStrike, int thirstToLose) {
        // Every client calls lightningStrikePlayer with the target in slot 0 and the thirst loss
        // in slot 1.
        PhotonNetwork.RaiseEvent(lightningStrikeEC, new object[] { playerToStrike, thirstToLose }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    // --------------------------- trader boat ---------------------------
    public void SpawnNewTraderBoat(int boatType, int tax, bool isDockedAtPier) {
        // Slots are boat type, tax and the docked flag, cast back to int, int and bool on every
        // client.
        PhotonNetwork.RaiseEvent(spawnNewTraderBoatEC, new object[] { boatType, tax, isDockedAtPier }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    public void DismissTraderBoat() {
        PhotonNetwork.RaiseEvent(dismissTraderBoatEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    // --------------------------- fixing lighthouse ---------------------------
    
    public void FixLighthouse() {
        // Empty payload; each client calls FirstTimeFixingLighthouse on the first Lighthouse found
        // in its scene.
        PhotonNetwork.RaiseEvent(fixLighthouseEC, new object[] { }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);

    }


    public void lightningStrikeBuilding(int buildingArrayIndex) {
        // Carries only the building's array index, so all clients must hold their buildings in the
        // same order for the index to mean the same building.
        PhotonNetwork.RaiseEvent(lightningStrikeBuildingEC, new object[] { buildingArrayIndex }, new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }

    // ######################################################################################################
    // ---------------------------------- EVENT DISPATCHER ------------------------------------
    // handle incoming events




    #region PHOTON EVENT LISTENERS
    private RaiseEventOptions defaultRaiseEventOptions = new RaiseEventOptions { Receivers = ReceiverGroup.All };

    /// <summary>
    /// Registering here and removing in OnDisable ties delivery to the enabled state; while
    /// disabled, OnEvent receives nothing.
    /// </summary>
    private void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
    }

    private void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
    }

    /// <summary>
    /// Photon calls this for every incoming event, including its own codes, which match no branch
    /// and are ignored. Each branch casts CustomData to object[] and reads slots in the order the
    /// matching sender wrote them, so a changed sender layout throws InvalidCastException here.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        byte eventCode = photonEvent.Code;
        if (eventCode == MoveUnitsToTargetPositionEventCode) // movement
        {
            object[] data = (object[])photonEvent.CustomData;
            int buildingTypeIndex = (int)data[0];
            Vector3 position = (Vector3)data[1];
            int rotationY = (int)data[2];
        } else if (eventCode == fixLighthouseEC) // fix lighthouse
        {
            object[] data = (object[])photonEvent.CustomData;
            FindObjectOfType<Lighthouse>().fixLightHouseButton.FirstTimeFixingLighthouse();
        } else if (eventCode == lightningStrikeEC) // lightning strike
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.dayNightManager.lightningStrikePlayer((int)data[0], (int)data[1]);
        } else if (eventCode == lightningStrikeBuildingEC) // lightning strike building
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.dayNightManager.lightningStrikeBuilding((int)data[0]);
        } else if (eventCode == spawnNewSeagullEC)
        {
            object[] data = (object[])photonEvent.CustomData;

            for (int i = 0; i < TraitBonuses.SeagullCountFromSeagullRaft; i++) {
                // Each bird appears at the local player's position plus a random X and Z offset
                // within one unit and 1.7 up, e.g. (x+0.4, y+1.7, z-0.9).
                Toolbox.instance.birdManager.seagullManager.SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), 1.7f, UnityEngine.Random.Range(-1f, 1f)), -1);
            }
        } else if (eventCode == spawnClownfishEC)
        {
            object[] data = (object[])photonEvent.CustomData;

            for (int i = 0; i < TraitBonuses.ClownfishCountFromWhale; i++) {
                Toolbox.instance.birdManager.clownfishManager.SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), 1.7f, UnityEngine.Random.Range(-1f, 1f)), -1);
            }
        } else if (eventCode == leaveBoatEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.boatManager.leaveBoat((int[])data[0], (int)data[1]);
        } else if (eventCode == spawnNewSettlerBoatEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.boatManager.spawnNewSettlerBoatLocally((int)data[0], (string[])data[1], (bool[])data[2], (int[])data[3], (int[])data[4], (int[])data[5]);
        } else if (eventCode == dismissTraderBoatEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            // Removes the boat first, then notifies the trade panel, on every client.
            Toolbox.instance.boatManager.DismissTraderBoat();
            Toolbox.instance.tradePanel.OnDismissedTraderBoat();
        } else if (eventCode == spawnNewTraderBoatEC)
       {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.boatManager.SpawnNewTraderBoat((int)data[0], (int)data[1], (bool)data[2]);
        } else if (eventCode == setIsRainingEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.dayNightManager.SetIsRaining((bool)data[0]);
        } else if (eventCode == buildPierEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.buildPierButton.buildPierForTheFirstTime();
        } else if (eventCode == StartResearchEventCode)
        {
            object[] data = (object[])photonEvent.CustomData;
            int researchIndex = (int)data[0];
            Toolbox.instance.researchManager.StartResearch(researchIndex, (string)data[1]);
        } else if (eventCode == CompleteResearchEventCode)
        {
            object[] data = (object[])photonEvent.CustomData;
            Toolbox.instance.researchManager.CompleteResearch((int)data[0]);
        } else if (eventCode == getMasterCurrentGameEC)
        {
            object[] data = (object[])photonEvent.CustomData;

            // only the master client may send its game state
            if (PhotonNetwork.MasterClient == null || photonEvent.Sender != PhotonNetwork.MasterClient.ActorNumber)
                return;

            // Only the first accepted download replaces Game.current. Later broadcasts, raised
            // each time another player joins, still reach the lobby callback below but leave the
            // local game as it is.
            if (!Toolbox.hasRetrievedMasterSavefileInMultiplayer) {
                Game.current = convertStringToGame((string)data[0]);
                // doesn't work; need to manually assign
                Game.current.playerCharSaveData = SaveLoad.multiplayerGame.playerCharSaveData;
            }

            // In the lobby the callback runs for every accepted download; in the game scene it
            // runs only on the first, because the flag is read before it is set below.
            if (Scenes.isLobby)
                Lobby.instance.OnDownloadedGameFromMaster();

            if (Scenes.isGameScene) {
                if (!Toolbox.hasRetrievedMasterSavefileInMultiplayer) {
                    Toolbox.instance.OnDownloadedGameFromMaster();
                }
            }

            // Set last so the checks above still see the pre-download value on the first event.
            Toolbox.hasRetrievedMasterSavefileInMultiplayer = true;

        } else if (eventCode == spawnCharacterEC)
        {
            object[] data = (object[])photonEvent.CustomData;
            // Arrives only on the master, since spawnCharacter targets MasterClient.
            Toolbox.instance.characterManager.spawnNewCharacterOnMaster((string)data[0], (bool)data[1], (int)data[2],
                (int)data[3], (int)data[4], (float)data[5], (int)data[6]);
        } else if (eventCode == expelAllPlayersEC)
        {
            object[] data = (object[])photonEvent.CustomData;

            Toolbox.instance.expelPanel.SetActive(true);
        }



    }
    #endregion
}
