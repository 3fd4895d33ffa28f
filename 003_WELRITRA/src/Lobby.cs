/*
 * Runs the multiplayer lobby scene as a singleton that other scripts reach through Lobby.instance.
 * Start spawns the local player, aims the camera at it, seeds the cached room size and hooks the
 * settings panel's quit action. Each frame, Update handles Shift interaction with the two
 * buildings, rebuilds the player list and count, and watches for changes in room size and player
 * count. The host can change the room size, transfer hosting or expel a player picked through
 * openExpelPanel, and start a new or loaded game. GoToGameScene then loads "GameScene" for all
 * clients, after a one-second delay when there are other players to sync.
 */
using Cinemachine;
using Photon.Pun;
using System.Collections;
using System;
using Steamworks;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Lobby : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Assigned in Awake and read by LobbyBuilding and other scripts; the last lobby to awake owns
    /// it.
    /// </summary>
    public static Lobby instance;

    public CinemachineVirtualCamera vcam;
    public MouseOrbitImproved mouseOrbitImproved;
    public PhotonManager photonManager;

    public TextMeshProUGUI playerNamesText;
    public TextMeshProUGUI playerCountText;
    public TextMeshProUGUI roomNameText;

    public GameObject player;
    public Character character;

    public LobbyBuilding diningTable;
    public LobbyBuilding workshop;
    /// <summary>
    /// Set by LobbyBuilding when the local player sits at it.
    /// </summary>
    public LobbyBuilding interactedBuilding;

    public GameObject loadingScreen;
    [Header("Info Panel")]
    public GameObject infoPanel;
    public TextMeshProUGUI infoPanelTitleText;
    public TextMeshProUGUI interactText;
    public LobbyBuilding selectedBuilding;

    /// <summary>
    /// World-space distance used both for Shift interaction and for dropping the selection once the
    /// player walks further away.
    /// </summary>
    public float interactRange = 0.6f;

    public Transform namePanelsGroup;
    /// <summary>
    /// Filled in Awake from the children of namePanelsGroup in hierarchy order; panel i is locked
    /// when i is at or beyond the room's MaxPlayers.
    /// </summary>
    public NamePanel[] namePanels;

    /// <summary>
    /// Compares against "Public", the default room name in Launcher; needs to be in a room, as it
    /// reads CurrentRoom.
    /// </summary>
    public bool isPublicRoom { get { return PhotonNetwork.CurrentRoom.Name == "Public"; } }

    /// <summary>
    /// Last room size this client has seen; Start overwrites it, and non-host clients compare it
    /// each frame to notice the host's changes.
    /// </summary>
    private int prevMaxPlayers = 16;
    /// <summary>
    /// Starts at zero, so the first Update with players present counts as a change and closes the
    /// expel panel if it is open.
    /// </summary>
    private int prevPlayerCount;

    /// <summary>
    /// Set once a scene load has started so repeated clicks on GoToGameScene do nothing.
    /// </summary>
    public bool isLoadingGame;

    public TextMeshProUGUI expelPanelText;
    /// <summary>
    /// Index into photonManager.players chosen in openExpelPanel and used by the transfer and expel
    /// actions.
    /// </summary>
    int playerIndexSelected;

    /// <summary>
    /// The player transform must carry a PlayerScript, whose lookAtTarget becomes the orbit
    /// camera's follow point.
    /// </summary>
    public void setPlayer(Transform player)
    {
        vcam.m_Follow = player;
        vcam.m_LookAt = player;
        mouseOrbitImproved.target = player;
        mouseOrbitImproved.followTarget = player.GetComponent<PlayerScript>().lookAtTarget;
    }

    private void Awake()
    {
        instance = this;

        // Collected once here, so panels added later are not locked or unlocked.
        namePanels = namePanelsGroup.GetComponentsInChildren<NamePanel>();
    }

    private void Start()
    {
        // Shows the room name with the cloud region and app version in half-size text, plus "Demo"
        // for demo builds.
        roomNameText.text = PhotonNetwork.CurrentRoom.Name + "<size=50%>" + PhotonNetwork.CloudRegion + "-v" + Application.version + (Main.instance.gameData.isSteamDemo ? "Demo" : "") + "</size>";
        // The spawn call receives true when the saved gender is 0.
        player = photonManager.SpawnPlayer(SaveLoad.settings.gender == 0);
        setPlayer(player.transform);

        character = player.GetComponent<Character>();

        // Subsribe to events
        CanvasGlobal.instance.settingsPanel.lobbyQuitDelegate = new SettingsPanel.MyDelegate(doThisWhenQuit);
        // Seeding from the actual room keeps the per-frame check in Update from reporting a change
        // on the first frame.
        prevMaxPlayers = PhotonNetwork.CurrentRoom.MaxPlayers;

        updateNamePanelsLockUI();
    }

    private void Update()
    {
        // Each building is checked on its own, so when both are within range one key press
        // interacts with both.
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            if (Vector3.Distance(diningTable.transform.position, player.transform.position) <= interactRange)
                diningTable.ClickedInteract();

            if (Vector3.Distance(workshop.transform.position, player.transform.position) <= interactRange)
                workshop.ClickedInteract();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Open settings
            CanvasGlobal.instance.settingsPanel.gameObject.SetActive(!CanvasGlobal.instance.settingsPanel.gameObject.activeSelf);
        }

        // Walking out of range closes the info panel and hides the wireframe box automatically.
        if(selectedBuilding != null 
            && Vector3.Distance(selectedBuilding.transform.position, player.transform.position) > interactRange)
            deselectBuilding();

        // Rebuilt from scratch every frame; the master client's line gets a star sprite appended.
        playerNamesText.text = "";
        foreach (Character c in photonManager.players)
        {
            string playerName = c.photonPlayer.NickName;
            if (c.photonPlayer.IsMasterClient)
                playerName += " <sprite name=Star>";

            playerNamesText.text += playerName + "\n";
        }

        if(PhotonNetwork.CurrentRoom != null)
        {
            playerCountText.text = photonManager.players.Count.ToString() + "/" + PhotonNetwork.CurrentRoom.MaxPlayers.ToString();

            // Check to see if max Player is different
            if(!PhotonNetwork.IsMasterClient && prevMaxPlayers != PhotonNetwork.CurrentRoom.MaxPlayers)
            {
                // Only non-host clients react here, because the host already updates the panels in
                // changeRoomSize; updating the cache first keeps the message to one per change.
                prevMaxPlayers = PhotonNetwork.CurrentRoom.MaxPlayers;
                updateNamePanelsLockUI();
                MessageScript.instance.displayMessage("Host has changed the max players to <color=yellow>" + PhotonNetwork.CurrentRoom.MaxPlayers.ToString() + "</color>", 2);
            }
        }

        // Check to see if player count is different
        if(prevPlayerCount != photonManager.players.Count)
        {
            // Any join or leave closes the expel panel, because playerIndexSelected may now point
            // at a different player.
            prevPlayerCount = photonManager.players.Count;
            if (expelPanelText.transform.parent.gameObject.activeSelf)
                expelPanelText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deselecting first resets the panel before it is filled for the new building, whose wireframe
    /// box is placed at ground height y = 0 under it.
    /// </summary>
    public void selectBuilding(LobbyBuilding bs)
    {
        deselectBuilding();

        selectedBuilding = bs;
        infoPanel.SetActive(true);
        infoPanelTitleText.text = bs.name;
        interactText.text = bs.interactText;
        SelectObjectScript.instance.wireframeBox.SetActive(true);
        SelectObjectScript.instance.wireframeBox.transform.position =
            new Vector3(bs.transform.position.x, 0, bs.transform.position.z);
    }

    void deselectBuilding()
    {
        selectedBuilding = null;
        infoPanel.SetActive(false);
        SelectObjectScript.instance.wireframeBox.SetActive(false);
    }

    public void ClickedInteractButton()
    {
        // Needs a selected building; the button is only reachable while the info panel is open.
        selectedBuilding.ClickedInteract();
    }

    /// <summary>
    /// Set as the settings panel's lobby quit action in Start and removed in OnDestroy.
    /// </summary>
    public void doThisWhenQuit()
    {
        if (PhotonNetwork.OfflineMode)
        {
            Destroy(player.gameObject); // Also destroys the "Managers" object so we add another instance in the main menu
            return;
        }

        // Online, leaving the room is handed to the PhotonManager.
        photonManager.LeaveRoom();
    }

    /// <summary>
    /// Host only. In file mode the new game always goes to slot 9999; otherwise slots 0 to 998 are
    /// scanned and the first one with no "File" + index key in PlayerPrefs is used, so with File0
    /// and File1 present the game goes to slot 2.
    /// </summary>
    public void CreateNewGame()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            if (SaveLoad.saveGameAsFiles)
            {
                SaveLoad.CreateNewGame(9999);
                GoToGameScene();
            }
            else
            {
                for (int i = 0; i < 999; i++)
                {
                    if (!PlayerPrefs.HasKey("File" + i.ToString()))
                    {
                        SaveLoad.CreateNewGame(i);
                        GoToGameScene();
                        return;
                    }
                }

                // Reached only when all 999 keys exist; the message shows the count of saved games
                // in the list.
                MessageScript.instance.displayMessage("No empty save file slots. " + SaveLoad.savedGames.Count.ToString() + "/" + 999.ToString(), 4);
            }
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Only the host can start the game.", "", "", 2);
        }
    }

    public void ClickedLoadGameButton()
    {
        CanvasGlobal.instance.savefileManager.OpenLoadPanel();
        // Marks the load panel as starting a multiplayer game, so the chosen save is handled for
        // the lobby rather than for single player.
        CanvasGlobal.instance.savefileManager.isStartingMultiplayer = true;
    }

    /// <summary>
    /// Host only, and needs a current game. isLoadingGame makes the first successful call the only
    /// one. With other players present, the host's game is first synced to all clients and the load
    /// waits one real second; alone, the coroutine runs with zero and loads at once.
    /// </summary>
    public void GoToGameScene()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            if (Game.current == null)
            {
                MessageScript.instance.displayMessage("You do not have a previous map saved.", 2);
            }
            else
            {
                if (!isLoadingGame)
                {
                    isLoadingGame = true;
                    loadingScreen.SetActive(true);

                    // Is alone, no need for sync delay
                    if (photonManager.players.Count > 1)
                    {
                        MultiplayerEvents.instance.syncAllClientsToMasterCurrentGame();
                        StartCoroutine(goToGameSceneInOneSecond(1));
                    }
                    else
                    {
                        StartCoroutine(goToGameSceneInOneSecond(0));
                    }
                }
            }
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Only the host can start the game.", "", "", 2);
        }
    }

    /// <summary>
    /// Toggles the panel each time it is called while always updating the text, so calling it again
    /// for a different player hides the panel.
    /// </summary>
    public void openExpelPanel(int selectedPlayer)
    {
        playerIndexSelected = selectedPlayer;
        expelPanelText.transform.parent.gameObject.SetActive(!expelPanelText.transform.parent.gameObject.activeSelf);
        expelPanelText.text = "What do you want to do with '<color=yellow>" + photonManager.players[selectedPlayer].photonPlayer.NickName + "</color>'?";
    }

    /// <summary>
    /// The messages are shown before hosting is handed to the selected player, whose index comes
    /// from openExpelPanel.
    /// </summary>
    public void TransferOwnershipToThisPlayer()
    {
        MessageScript.instance.displayMessage("You are no longer the host of this room.", 2);
        Chat.instance.displayMessage("'<color=yellow>" + character.photonPlayer.NickName + "</color>' has made '<color=yellow>" + photonManager.players[playerIndexSelected].photonPlayer.NickName + "</color>' the host.");
        PhotonNetwork.SetMasterClient(photonManager.players[playerIndexSelected].photonPlayer);
        expelPanelText.transform.parent.gameObject.SetActive(false);
    }

    public void ExpelSelectedPlayer()
    {
        // Checks the stored index against the current list length, since players can leave after
        // the panel opened.
        if (playerIndexSelected < photonManager.players.Count)
        {
            MessageScript.instance.displayMessage(photonManager.players[playerIndexSelected].photonPlayer.NickName + " has been expelled.", 2);
            Chat.instance.displayMessage("'<color=yellow>" + character.photonPlayer.NickName + "</color>' has expelled '<color=yellow>" + photonManager.players[playerIndexSelected].photonPlayer.NickName + "</color>'");
            // Asks the Photon server to disconnect the selected player.
            PhotonNetwork.CloseConnection(photonManager.players[playerIndexSelected].photonPlayer);
        }
        else
        {
            MessageScript.instance.displayMessage("Failed to expel. Please try again.", 2);
        }

        expelPanelText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on a client once the host's game has arrived. On a non-host in PlayerPrefs mode, the
    /// game takes the first free slot from 0 to 998, is added to the saved list and made current.
    /// Without a free slot it is only used for this session and saving is off.
    /// </summary>
    public void OnDownloadedGameFromMaster()
    {
        loadingScreen.SetActive(true);

        if (!PhotonNetwork.IsMasterClient)
        {
            if (!SaveLoad.saveGameAsFiles)
            {
                for (int i = 0; i < 999; i++)
                {
                    if (!PlayerPrefs.HasKey("File" + i.ToString()))
                    {
                        Game.current.saveFileSlotIndex = i;
                        SaveLoad.savedGames.Add(Game.current);
                        SaveLoad.setCurrentGame();
                        return;
                    }
                }

                MessageScript.instance.displayMessageDirectly("Saving disabled as no empty save file slot was found.");
            }
        }
    }

    /// <summary>
    /// Host only. For example, a size of 8 with +1 becomes 9; 16 with +1 gives 17 and is refused; 1
    /// with -1 gives 0 and is refused. Only values from 1 to 16 reach the byte cast.
    /// </summary>
    public void changeRoomSize(int amountToChange)
    {
        if (!PhotonNetwork.IsMasterClient)
        {
            MessageScript.instance.displayMessage("Only the host can expel or change the maximum players.", 2);
            return;        
        }

        // Check if changing room size exceeds max capacity
        int newMaxPlayers = PhotonNetwork.CurrentRoom.MaxPlayers + amountToChange;
        if (newMaxPlayers > 16)
        {
            MessageScript.instance.displayMessage("Error: Maximum of only 16 players is allowed.", 2);
            return;
        }
        else if (newMaxPlayers < 1)
        {
            MessageScript.instance.displayMessage("Error: Cannot have room size of zero.", 2);
            return;
        }

        PhotonNetwork.CurrentRoom.MaxPlayers = (byte)newMaxPlayers;

        updateNamePanelsLockUI();
    }

    /// <summary>
    /// Run for the host after its own size change and for other clients when Update sees the new
    /// size.
    /// </summary>
    void updateNamePanelsLockUI()
    {
        for (int i = 0; i < namePanels.Length; i++)
        {
            namePanels[i].setLocked(i >= PhotonNetwork.CurrentRoom.MaxPlayers);
        }
    }

    /// <summary>
    /// The duration is in real seconds, so a paused time scale does not stretch the wait; zero
    /// skips the wait and loads at once.
    /// </summary>
    IEnumerator goToGameSceneInOneSecond(float duration)
    {
        if (duration > 0)
            yield return new WaitForSecondsRealtime(duration);

        // Called on the host only; the other clients follow through the scene sync enabled in
        // Launcher.
        PhotonNetwork.LoadLevel("GameScene");
    }

    /// <summary>
    /// Removes the local networked player for everyone, clears the static reference and detaches
    /// the quit action added in Start.
    /// </summary>
    private void OnDestroy()
    {
        if (PlayerManager.LocalPlayerInstance != null)
        {
            PhotonNetwork.Destroy(PlayerManager.LocalPlayerInstance.gameObject);
        }

        PlayerManager.LocalPlayerInstance = null;

        // Unsubscribe from events
        CanvasGlobal.instance.settingsPanel.lobbyQuitDelegate -= new SettingsPanel.MyDelegate(doThisWhenQuit);
    }
}
