/*
 * Spawns the local player and reacts to room lifecycle callbacks from Photon. SpawnPlayer creates
 * the male or female prefab at a stored spawn pose, networked when online and as a plain local
 * object offline. The players list, pruned of destroyed characters each frame, backs the
 * actor-number lookups, which fall back to the local player when nothing matches. On the master, a
 * joining player triggers a chat notice and, in the game scene, a save followed by a full game
 * sync. Disconnects open a popup that returns to the main menu when closed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;

public class PhotonManager : MonoBehaviourPunCallbacks, IInRoomCallbacks
{
    [Tooltip("The prefab to use for representing the player. Must be in Resources folder!")]
    public GameObject playerMalePrefab;
    public GameObject playerFemalePrefab;

    /// <summary>
    /// True for the master, when not connected, or in offline mode, so host-only logic also runs in
    /// single player.
    /// </summary>
    public static bool IsMasterOrSinglePlayer {
        get {
            return PhotonNetwork.IsMasterClient || !PhotonNetwork.IsConnected || PhotonNetwork.OfflineMode;
        }
    }

    /// <summary>
    /// Online, a leftover local player from a previous room is destroyed first. The prefab is then
    /// loaded by name from the Characters/ Resources path, so the assigned prefabs must exist there
    /// under the same names.
    /// </summary>
    public GameObject SpawnPlayer(bool isMale) {
        if (!PhotonNetwork.OfflineMode) {
            if (PlayerManager.LocalPlayerInstance != null) {
                Debug.LogError("Player was not properly destroyed from previous room! WELRITRA PLS FIX!!");
                PhotonNetwork.Destroy(PlayerManager.LocalPlayerInstance.gameObject);
            }
            Debug.LogFormat("We are Instantiating LocalPlayer from {0}", Photon.Pun.SceneManagerHelper.ActiveSceneName);
            // we're in a room. spawn a character for us to control
            return PhotonNetwork.Instantiate("Characters/" + (isMale ? playerMalePrefab.name : playerFemalePrefab.name), spawnPosition, spawnRotation, 0);
        } 
        // Offline mode uses plain Instantiate with the assigned prefab object.
        return Instantiate(isMale ? playerMalePrefab : playerFemalePrefab, spawnPosition, spawnRotation);
    }

    public List<Character> players = new List<Character>();

    void Update() {
        for (int i = 0; i < players.Count; i++) {
            if (players[i] == null) {
                players.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Matches by ActorNumber and, when none matches, returns the local player's character instead
    /// of null.
    /// </summary>
    public Character GetCharacter(int actorNumber) {
        foreach (Character player in players) {
            if (player.photonPlayer.ActorNumber == actorNumber)
                return player;
        }

        return PlayerManager.LocalPlayerInstance.playerScript.character;
    }

    Vector3 spawnPosition = new Vector3(0, 2.5f, 0);
    Quaternion spawnRotation = Quaternion.identity;


    /// <summary>
    /// Only stores the pose, which the next SpawnPlayer call uses; an already spawned player is not
    /// moved.
    /// </summary>
    public void SetSpawnPosition(Vector3 spawnPosition, Quaternion spawnRotation) {
        this.spawnPosition = spawnPosition;
        this.spawnRotation = spawnRotation;
    }

    #region PUN CALLBACKS

    public override void OnLeftRoom()
    {
        // Leaving shows a popup only in the lobby; the handler added to onClosePopup loads the
        // main menu once it is closed.
        if (Scenes.isLobby) {
            PopupBox.instance.OpenPopup(42, null);
            PopupBox.instance.onClosePopup += () => SceneManager.LoadScene("MainMenuScene");
        }
    }

    public void LeaveRoom()
    {
        // 退出房间
        PhotonNetwork.LeaveRoom(true);
    }

    void LoadArena()
    {
        if (!PhotonNetwork.IsMasterClient)
        {
            Debug.LogError("PhotonNetwork : Trying to Load a level but we are not the master Client");
            return;
        } 
    }


    public override void OnPlayerEnteredRoom(Player other)
    {
        Debug.LogFormat("OnPlayerEnteredRoom() {0}", other.NickName); // not seen if you're the player connecting

        if (PhotonNetwork.IsMasterClient)
        {
            Debug.LogFormat("OnPlayerEnteredRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);

            // tell all players that someone joined

            Chat.instance.displayMessage(16, Chat.MessageType.Default, new string[] { "<color=yellow>" + other.NickName + "</color>" });


            // sync game to them
            if (Scenes.isGameScene) {

                // The save runs before the sync, and the sync goes to every other client. Players
                // already in the room therefore receive it again, and their download flag in
                // OnEvent makes them keep their current game.
                Toolbox.instance.Save();
                SaveGame.DoSaveOperations();
                MultiplayerEvents.instance.syncAllClientsToMasterCurrentGame();
            }

            LoadArena();
        }
    }

    /// <summary>
    /// Resolves the Photon player by actor number, falling back to the local one, and has the
    /// character manager send it the local character assignments.
    /// </summary>
    public void OnPlayerLoadedMap(int newPlayerActorNumber) {
        Player newPlayer = GetPhotonPlayer(newPlayerActorNumber);
        Toolbox.instance.characterManager.SyncLocalCharacterAssignmentsToClient(newPlayer);
    }

    /// <summary>
    /// Called when a remote player left the room. This Player is already removed from the playerlist at this time.
    /// </summary>
    /// <param name="other"></param>
    public override void OnPlayerLeftRoom(Player other)
    {
        Debug.LogFormat("OnPlayerLeftRoom() {0}", other.NickName); // seen when other disconnects

        if (PhotonNetwork.IsMasterClient)
        {
            Debug.LogFormat("OnPlayerLeftRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);



            // tell all players that someone left

            Chat.instance.displayMessage(12, Chat.MessageType.Default, new string[] { "<color=yellow>" + other.NickName + "</color>" });

            LoadArena();
        }
    }

    /// <summary>
    /// Only the client that has just become master reacts, and only in the game scene.
    /// </summary>
    void IInRoomCallbacks.OnMasterClientSwitched(Player newMasterClient) {
        if (PhotonNetwork.IsMasterClient) {
            if (Scenes.isGameScene) {
                Toolbox.instance.OnBeingPromotedToMaster();
            }
        }
    }

    #endregion

    /// <summary>
    /// Same search as GetCharacter, but logs an error before falling back to
    /// Toolbox.instance.player.character.
    /// </summary>
    public Character GetPlayerCharacter(int actorNumber) {
        foreach (Character player in players) {
            if (player.photonPlayer.ActorNumber == actorNumber)
                return player;
        }

        Debug.LogError("Couldn't find player with ActorNumber " + actorNumber.ToString() + ". Returning local player instead");
        return Toolbox.instance.player.character;
    }

    /// <summary>
    /// Searches PhotonNetwork.PlayerList; when the actor is absent it logs and returns the local
    /// character's photonPlayer.
    /// </summary>
    public Player GetPhotonPlayer(int actorNumber) {
        foreach (Player p in PhotonNetwork.PlayerList)
        {
            if (p.ActorNumber == actorNumber)
                return p;
        }

        Debug.LogError("Couldn't find player with ActorNumber " + actorNumber.ToString() + ". Returning local player instead");
        return Toolbox.instance.player.character.photonPlayer;
    }

    #region IN ROOM CALLBACKS

    public override void OnDisconnected(DisconnectCause cause) {

        // A client timeout while the best-region setting is chosen opens a different popup from
        // every other cause; in both cases the cause text is then appended to the popup body.
        if (cause == DisconnectCause.ClientTimeout && SaveLoad.settings.multiplayerRegion == MultiplayerRegion.BestRegion) {
            PopupBox.instance.OpenPopup(44, null);
        } else {
            PopupBox.instance.OpenPopup(41, null);
        }

        if (!Scenes.isMainMenu) {
            // Outside the main menu, closing the popup runs AttempToReconnect, which loads the
            // main menu scene.
            PopupBox.instance.onClosePopup += AttempToReconnect;
        }



        PopupBox.instance.bodyText.text += "\nCause: " + cause.ToString();



        print("Player Disconnected:" + cause.ToString());
    }

    void AttempToReconnect() {
        SceneManager.LoadScene("MainMenuScene");
    }

    #endregion
}
