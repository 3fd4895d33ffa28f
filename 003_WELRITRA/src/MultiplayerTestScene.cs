/*
 * Drives a quick multiplayer test. On start it tells the launcher which scene to load after
 * connecting, or none, gives the local player a nickname and connects. Update polls for room
 * membership. The first frame spent in a room triggers a one-time sync of all clients to the
 * master's game. It also starts a coroutine that activates the networked object group and spawns
 * the player a frame later. SpawnNPC creates a room-owned NPC and broadcasts one random appearance
 * index to every client.
 */
using System;
using System.Collections;
using NaughtyAttributes;
using Photon.Pun;
using TMPro;
using UnityEngine;

public class MultiplayerTestScene : MonoBehaviourPun
{
    [Header("Components")]
    public Launcher launcher;
    public GameObject multiplayerObjectsGroup;

    public PhotonManager photonManager;

    public TextMeshProUGUI text;
    public TextMeshProUGUI text2;


    [Tooltip("If true, goes to LobbyScene after connecting. Use this to quickly start multiplayer without having to clickclick in main menu")]
    [ShowIf("loadScene")]
    public DevLocker.Utils.SceneReference sceneToLoad;

    /// <summary>
    /// When false, the launcher gets an empty scene name instead of sceneToLoad.
    /// </summary>
    public bool loadScene=true;
    public GameObject npcPrefab;
    private GameObject player;

    /// <summary>
    /// Guards the in-room setup so it runs only once, even though Update keeps seeing InRoom as
    /// true.
    /// </summary>
    private bool isConnected = false;
    void Start()
    {
        text.text="Trying to connect";
        if (loadScene)
        {
            launcher.sceneToLoadWhenConnected = sceneToLoad.SceneName;
        }
        else
        {
            launcher.sceneToLoadWhenConnected = "";
        }
        // The nickname is the OS user name plus a number from 0 to 99, because the int overload of
        // Random.Range excludes its upper bound. For example, "user" with a roll of 42 gives
        // "user42".
        PhotonNetwork.NickName = Environment.UserName+ UnityEngine.Random.Range(0,100).ToString();
        launcher.Connect();
    }

    private void Update()
    {
        if (PhotonNetwork.InRoom)
        {
            text.text = "In Room: " + PhotonNetwork.CurrentRoom.PlayerCount;
            
            if (!isConnected)
            {
                isConnected = true;
                MultiplayerEvents.instance.syncAllClientsToMasterCurrentGame();
                
                StartCoroutine( ActivateMultiplayerPhotonViewObjectsCR() );
            }

            
        }
    }

    IEnumerator ActivateMultiplayerPhotonViewObjectsCR()
    {
        multiplayerObjectsGroup.gameObject.SetActive(true);
        // Gives the objects in the just-activated group one frame before the player is spawned.
        yield return null;
        // A gender setting of 0 is passed as true.
        player = photonManager.SpawnPlayer(SaveLoad.settings.gender == 0);        
    }

    public void SpawnNPC()
    {
        // The prefab is looked up by the "NPCs/" path plus the prefab's name, so the prefab must
        // sit under that path.
        GameObject g = PhotonNetwork.InstantiateRoomObject("NPCs/"+npcPrefab.name, this.transform.position, Quaternion.identity);
        int i = UnityEngine.Random.Range(0, 100);
        // The same random index goes to the NPC's view and to PrintTextRpc, so each client's log
        // matches the appearance that was sent.
        g.GetComponent<PhotonView>().RPC("SetPolyperfectCharacterRpc", RpcTarget.All, i);
        this.photonView.RPC("PrintTextRpc",RpcTarget.All,i);
    }
    
    [PunRPC]
    void PrintTextRpc(int appearance)
    {
        // Appends rather than replaces, so each spawn adds a line.
        text2.text+="\nSpawned:"+appearance;

    }
    

}
