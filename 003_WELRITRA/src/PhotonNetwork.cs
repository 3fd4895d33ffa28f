using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;

public class PhotonNetwork
{
    /// <summary>
    /// Always on here, so code checking it takes the offline path.
    /// </summary>
    public static bool OfflineMode = true;

    // There is no Photon server here. Everything below is what PUN's offline mode does: the local
    // client is alone, is the master client, and a room is only a local object.

    static readonly Player localPlayer = new Player("", 1, true);
    static readonly List<object> callbackTargets = new List<object>();
    static readonly Dictionary<int, int> lastViewSubIds = new Dictionary<int, int>();
    const int MaxViewIds = 1000;

    public static ServerSettings PhotonServerSettings = new ServerSettings();

    public static string GameVersion { get; set; }

    public static bool AutomaticallySyncScene { get; set; }

    /// <summary>
    /// No region is ever connected to.
    /// </summary>
    public static string CloudRegion
    {
        get { return null; }
    }

    /// <summary>
    /// No server can be reached, so there is never a connection; offline mode needs none.
    /// </summary>
    public static bool IsConnected
    {
        get { return false; }
    }

    public static Room CurrentRoom { get; private set; }

    public static bool InRoom
    {
        get { return CurrentRoom != null; }
    }

    public static Player LocalPlayer
    {
        get { return localPlayer; }
    }

    public static string NickName
    {
        get { return localPlayer.NickName; }
        set { localPlayer.NickName = value; }
    }

    public static bool IsMasterClient
    {
        get { return OfflineMode || (InRoom && localPlayer.IsMasterClient); }
    }

    /// <summary>
    /// The master client: offline, or when it holds the room, the local one.
    /// </summary>
    public static Player MasterClient
    {
        get { return IsMasterClient ? localPlayer : null; }
    }

    /// <summary>
    /// The players in the current room (offline only the local one), or none outside a room.
    /// </summary>
    public static Player[] PlayerList
    {
        get
        {
            if (CurrentRoom == null)
            {
                return new Player[0];
            }
            List<Player> players = new List<Player>(CurrentRoom.Players.Values);
            players.Sort((a, b) => a.ActorNumber.CompareTo(b.ActorNumber));
            return players.ToArray();
        }
    }

    /// <summary>
    /// The attempt starts, but no server answers: the callbacks hear that the connection failed.
    /// </summary>
    public static bool ConnectUsingSettings()
    {
        return ConnectUsingSettings(PhotonServerSettings.AppSettings, false);
    }

    public static bool ConnectUsingSettings(AppSettings appSettings, bool startInOfflineMode = false)
    {
        if (startInOfflineMode)
        {
            OfflineMode = true;
            return true;
        }
        OfflineMode = false;
        foreach (object target in CallbackTargets())
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
            {
                callbacks.OnDisconnected(DisconnectCause.ExceptionOnConnect);
            }
        }
        return true;
    }

    public static void Disconnect()
    {
        if (!OfflineMode || CurrentRoom == null)
        {
            return;
        }
        LeaveOfflineRoom();
        foreach (object target in CallbackTargets())
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
            {
                callbacks.OnDisconnected(DisconnectCause.DisconnectByClientLogic);
            }
        }
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
    {
        return EnterOfflineRoom(roomName, roomOptions);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
    {
        return EnterOfflineRoom(roomName, roomOptions);
    }

    static bool EnterOfflineRoom(string roomName, RoomOptions roomOptions)
    {
        if (!OfflineMode)
        {
            Debug.LogError("Cannot join or create a room: the client is not connected to a server.");
            return false;
        }
        if (CurrentRoom != null)
        {
            Debug.LogError("Cannot join or create a room while already in one.");
            return false;
        }
        CurrentRoom = new Room(roomName, roomOptions);
        CurrentRoom.Players[localPlayer.ActorNumber] = localPlayer;
        localPlayer.IsMasterClient = true;
        foreach (object target in CallbackTargets())
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
            {
                callbacks.OnCreatedRoom();
            }
        }
        foreach (object target in CallbackTargets())
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
            {
                callbacks.OnJoinedRoom();
            }
        }
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (CurrentRoom == null)
        {
            Debug.LogWarning("LeaveRoom() called while not in a room.");
            return false;
        }
        LeaveOfflineRoom();
        foreach (object target in CallbackTargets())
        {
            if (target is MonoBehaviourPunCallbacks callbacks)
            {
                callbacks.OnLeftRoom();
            }
        }
        return true;
    }

    static void LeaveOfflineRoom()
    {
        CurrentRoom = null;
        localPlayer.IsMasterClient = false;
    }

    /// <summary>
    /// Offline the local client already is the master client and cannot hand that over.
    /// </summary>
    public static bool SetMasterClient(Player masterClientPlayer)
    {
        return false;
    }

    /// <summary>
    /// Offline there is nobody else to remove from the room.
    /// </summary>
    public static bool CloseConnection(Player kickPlayer)
    {
        return false;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public static void AddCallbackTarget(object target)
    {
        if (!callbackTargets.Contains(target))
        {
            callbackTargets.Add(target);
        }
    }

    public static void RemoveCallbackTarget(object target)
    {
        callbackTargets.Remove(target);
    }

    /// <summary>
    /// Offline an event reaches only this client, at once, unless it was meant for the others.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
    {
        if (!OfflineMode)
        {
            Debug.LogWarning("RaiseEvent(" + eventCode + ") failed: the client is not in a room.");
            return false;
        }
        if (raiseEventOptions != null && raiseEventOptions.Receivers == ReceiverGroup.Others)
        {
            return true;
        }
        EventData eventData = new EventData { Code = eventCode, CustomData = eventContent, Sender = localPlayer.ActorNumber };
        foreach (object target in CallbackTargets())
        {
            if (target is IOnEventCallback listener)
            {
                listener.OnEvent(eventData);
            }
        }
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
    {
        return NetworkInstantiate(prefabName, position, rotation, localPlayer);
    }

    public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
    {
        return NetworkInstantiate(prefabName, position, rotation, null);
    }

    /// <summary>
    /// Loads the prefab from Resources, as PUN's default prefab pool does, and gives each of its
    /// PhotonViews a fresh view id and its owner.
    /// </summary>
    static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, Player owner)
    {
        if (CurrentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        GameObject go = Object.Instantiate(prefab, position, rotation);
        int ownerActorNumber = owner != null ? owner.ActorNumber : 0;
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            view.ViewID = AllocateViewId(ownerActorNumber);
            view.Owner = owner;
        }
        return go;
    }

    static int AllocateViewId(int ownerActorNumber)
    {
        HashSet<int> used = new HashSet<int>();
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>())
        {
            used.Add(view.ViewID);
        }
        int subId;
        lastViewSubIds.TryGetValue(ownerActorNumber, out subId);
        do
        {
            subId = subId % (MaxViewIds - 1) + 1;
        }
        while (used.Contains(ownerActorNumber * MaxViewIds + subId));
        lastViewSubIds[ownerActorNumber] = subId;
        return ownerActorNumber * MaxViewIds + subId;
    }

    /// <summary>
    /// Removes an object made through PhotonNetwork; like PUN it refuses objects without a PhotonView.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
            return;
        }
        if (targetGo.GetComponentsInChildren<PhotonView>(true).Length == 0)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
            return;
        }
        Object.Destroy(targetGo);
    }

    /// <summary>
    /// The objects that hear PUN's callbacks: those added with AddCallbackTarget, and, as PUN adds
    /// them when enabled, every active and enabled MonoBehaviourPunCallbacks.
    /// </summary>
    static List<object> CallbackTargets()
    {
        List<object> targets = new List<object>(callbackTargets);
        foreach (MonoBehaviourPunCallbacks callbacks in Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
        {
            if (callbacks.isActiveAndEnabled && !targets.Contains(callbacks))
            {
                targets.Add(callbacks);
            }
        }
        return targets;
    }
}

namespace Photon.Pun
{
    /// <summary>
    /// Some scripts name the class with PUN's namespace; it is the same class.
    /// </summary>
    public class PhotonNetwork : global::PhotonNetwork
    {
    }
}
