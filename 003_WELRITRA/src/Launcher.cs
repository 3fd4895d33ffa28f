/*
 * Connects the main-menu player to Photon and puts them into the room named by roomName, creating
 * it if needed, then the first player in the room loads the configured scene. Connect either joins
 * at once when already connected, or starts a connection whose server settings come from the saved
 * multiplayer region. When the connection reaches the master server, OnConnectedToMaster does the
 * join, and only while isConnecting is set. Disconnects and failed joins hide progressLabel, show
 * controlPanel again and open a popup. A failed join is retried once through hasRetriedJoin before
 * the player is handed back the panel.
 */
using TMPro;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Launcher : MonoBehaviourPunCallbacks
{

    #region Public Fields

    /// <summary>
    /// When set, Start calls Connect right after building the game version, so the player's
    /// existing nickname must already be non-blank.
    /// </summary>
    [Tooltip("If true, then we auto connect the moment this scene is loaded, without the need to type in a name or press the Play button which will be hidden.")]
    public bool autoConnect;

    #endregion


    #region Public Serializable Fields

    /// <summary>
    /// Used as MaxPlayers by every room this class joins or creates; a byte, so at most 255.
    /// </summary>
    [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
    [SerializeField]
    private byte maxPlayersPerRoom = 8;


    /// <summary>
    /// Shown while no connection is in progress and hidden while one is; it is only toggled when
    /// progressLabel is assigned, so it must be assigned whenever progressLabel is.
    /// </summary>
    [Tooltip("The Ui Panel to let the user enter name, connect and play")]
    [Header("Optional")]
    [SerializeField]
    private GameObject controlPanel;

    /// <summary>
    /// Shown and hidden opposite to controlPanel; a null value skips all panel toggling in this
    /// class.
    /// </summary>
    [Tooltip("The UI Label to inform the user that the connection is in progress")]
    [SerializeField]
    private GameObject progressLabel;

    #endregion

    /// <summary>
    /// Name passed to JoinOrCreateRoom and CreateRoom, so every player using the same name lands in
    /// the same room; Start replaces it with the current room's name if the client is still in one.
    /// </summary>
    public string roomName = "Public";
    /// <summary>
    /// Loaded only by the first player in a room (see OnJoinedRoom); an empty value leaves the
    /// scene unchanged.
    /// </summary>
    [HideInInspector]
    public string sceneToLoadWhenConnected = "LobbyScene";


    #region Private Fields

    /// <summary>
    /// Start appends "Demo" for demo builds, and Connect copies it to PhotonNetwork.GameVersion, so
    /// demo and full builds report different versions.
    /// </summary>
    private string gameVersion = "vPhoton0.0.1";
    /// <summary>
    /// Holds the result of ConnectUsingSettings; OnConnectedToMaster joins only while it is true
    /// and clears it, and OnDisconnected clears it as well.
    /// </summary>
    bool isConnecting;

    bool startNewGame;

    /// <summary>
    /// True after one automatic retry in OnJoinRoomFailed; reset when a room is joined or when the
    /// retry also fails.
    /// </summary>
    bool hasRetriedJoin;

    #endregion


    #region MonoBehaviour CallBacks

    void Awake()
    {
        // With this on, the master client's PhotonNetwork.LoadLevel is followed by every other
        // client in the room, which OnJoinedRoom relies on.
        PhotonNetwork.AutomaticallySyncScene = true;

        Toolbox.hasRetrievedMasterSavefileInMultiplayer = false;
    }

    void Start()
    {
        // Runs before the autoConnect call below so the first connection already uses the suffixed
        // version.
        gameVersion = gameVersion + (Main.instance.gameData.isSteamDemo ? "Demo" : "");

        if (autoConnect == true)
        {
            Connect();
        }

        if(progressLabel != null)
        {
            progressLabel.SetActive(false);
            controlPanel.SetActive(true);
        }

        // Keeps the room name in step with a room the client is still in, so a later Connect goes
        // back to that same room.
        if(PhotonNetwork.CurrentRoom != null)
        {
            roomName = PhotonNetwork.CurrentRoom.Name;
        }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Returns false only when the nickname is blank; otherwise returns true right after issuing a
    /// join or connect request, whose outcome arrives later through the callbacks below.
    /// </summary>
    public bool Connect()
    {
        print("Connect()");

        if (PhotonNetwork.NickName == "")
        {
            MessageScript.instance.DisplayMessageWithKey("Error: Name is blank", "", "", 2);
            return false;
        }

        // Clears Photon's offline mode in case an earlier session set it; Lobby.doThisWhenQuit
        // branches on this flag.
        PhotonNetwork.OfflineMode = false;

        if (progressLabel != null)
        {
            progressLabel.SetActive(true);
            controlPanel.SetActive(false);
        }

        // we check if we are connected or not, we connect if we're not, otherwise we just load the game which was designed to sync automatically
        if (PhotonNetwork.IsConnected)
        {
            print("Join Room:" + roomName);
            // CleanupCacheOnLeave removes a leaving player's buffered events and networked objects
            // from the room.
            PhotonNetwork.JoinOrCreateRoom(roomName, new RoomOptions { MaxPlayers = maxPlayersPerRoom, CleanupCacheOnLeave = true }, TypedLobby.Default);
        }
        else
        {
            print("Not connected, attempt to connect");

            // The US branch writes FixedRegion into the shared project settings, which keeps that
            // value for later calls until the default branch clears it.
            if (SaveLoad.settings.multiplayerRegion == MultiplayerRegion.US_East)
            {
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "us";
                isConnecting = PhotonNetwork.ConnectUsingSettings();
                print("Connecting to US region");
            }
            else if (SaveLoad.settings.multiplayerRegion == MultiplayerRegion.China)
            {
                // Builds separate settings that go through a name server at the given host,
                // leaving the shared project settings untouched; the false argument keeps Photon
                // from starting in offline mode.
                AppSettings cnSetting = new AppSettings();
                cnSetting.UseNameServer = true;
                cnSetting.Server = "ns.photonengine.cn"; 
                cnSetting.AppIdRealtime = "YOUR_PHOTON_CHINA_APP_ID";
                cnSetting.AppVersion = "ChinaAppVersion"; //Put whatever here, but should not be same as others

                isConnecting = PhotonNetwork.ConnectUsingSettings(cnSetting, false);
                print("Connecting to China region");
            }
            else if (SaveLoad.settings.multiplayerRegion == MultiplayerRegion.AsiaPacific)
            {
                // Connects directly to the given server address with a separate app version, so
                // these clients are kept apart from those of other regions.
                AppSettings hkSetting = new AppSettings();
                hkSetting.Server = "203.0.113.10";
                hkSetting.AppVersion = "HongKongVersion"; 

                isConnecting = PhotonNetwork.ConnectUsingSettings(hkSetting, false);
                print("Connecting to HK region 2");
            }
            else if (SaveLoad.settings.multiplayerRegion == MultiplayerRegion.SelfHosted)
            {
                // Uses the server address saved by the player in settings; an empty or unreachable
                // address surfaces later through OnDisconnected.
                AppSettings sefHostedSettings = new AppSettings();
                sefHostedSettings.Server = SaveLoad.settings.selfHostedIP;
                sefHostedSettings.AppVersion = "SelfHostedVersion";

                isConnecting = PhotonNetwork.ConnectUsingSettings(sefHostedSettings, false);
                print("Connecting to Self Hosted server with IP: " + sefHostedSettings.Server);
            }
            else
            {
                // Clearing FixedRegion undoes any earlier US choice so Photon picks the best
                // region itself.
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "";
                isConnecting = PhotonNetwork.ConnectUsingSettings();
                print("Connecting to best region");
            }


            // Only set on the not-yet-connected path; an already connected client keeps its
            // version.
            PhotonNetwork.GameVersion = gameVersion;
        }

        return true;
    }

    #endregion


    #region MonoBehaviourPunCallbacks Callbacks

    // Below are all callbacks for lobby creation and joining

    public override void OnConnectedToMaster()
    {
        Debug.Log("PUN Basics Tutorial/Launcher: OnConnectedToMaster() was called by PUN");

        // Clearing the flag after joining stops the client from joining again whenever it returns
        // to the master server, as Photon does after leaving a room.
        if (isConnecting)
        {
            PhotonNetwork.JoinOrCreateRoom(roomName, new RoomOptions { MaxPlayers = maxPlayersPerRoom, CleanupCacheOnLeave = true }, TypedLobby.Default);
            isConnecting = false;
        }
    }

    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        // Disconnects outside the main menu are left to other code; here only the menu UI is
        // restored.
        if (!Scenes.isMainMenu)
            return;

        Debug.LogWarningFormat("PUN Basics Tutorial/Launcher: OnDisconnected() was called by PUN with reason {0}", cause);

        if(progressLabel != null)
        {
            progressLabel.SetActive(false);
            controlPanel.SetActive(true);
        }
        
        isConnecting = false;

        // MaxCcuReached gets its own popup; for any other cause the generic popup is opened and
        // the cause name is appended to its body text.
        if (cause == DisconnectCause.MaxCcuReached)
        {
            PopupBox.instance.OpenPopup(40);
        }
        else
        {
            PopupBox.instance.OpenPopup(41);
            PopupBox.instance.bodyText.text += "\nCause: " + cause.ToString();
        }
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("PUN Basics Tutorial/Launcher:OnJoinRandomFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom");

        // Creates the room with the same name and options as JoinOrCreateRoom, without a lobby.
        PhotonNetwork.CreateRoom(roomName, new RoomOptions { MaxPlayers = maxPlayersPerRoom, CleanupCacheOnLeave = true },null);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("PUN Basics Tutorial/Launcher: OnJoinedRoom() called by PUN. Now this client is in a room.");
        // A successful join resets the retry flag so a later failure gets its own retry.
        hasRetriedJoin = false;

        // A count of one means this client created the room, so it loads the scene; later players
        // are moved by the master's scene sync instead.
        if (PhotonNetwork.CurrentRoom.PlayerCount == 1)
        {
            Debug.Log("We load the GameScene");

            // #Critical
            // Load the Room Level.
            if (sceneToLoadWhenConnected != "")
                PhotonNetwork.LoadLevel(sceneToLoadWhenConnected);
        }
        else
        {
            print("Join My Friends");
        }
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        base.OnJoinRoomFailed(returnCode, message);

        Debug.Log("PUN Basics Tutorial/Launcher:OnJoinRoomFailed() was called by PUN. Re-trying.");
        // Calling Connect again while still connected goes straight back to JoinOrCreateRoom. It is
        // retried once; after that the control panel is shown again so the player can choose.
        if (!hasRetriedJoin)
        {
            hasRetriedJoin = true;
            Connect();
        }
        else
        {
            hasRetriedJoin = false;
            if (progressLabel != null)
            {
                progressLabel.SetActive(false);
                controlPanel.SetActive(true);
            }
        }

        // Runs on both paths, so the error popup also appears while the single retry is in
        // progress.
        PopupBox.instance.OpenPopup(message, "Error: "+returnCode.ToString(), "Okay", "", "", 1f);
    }

    #endregion
}
