/*
 * Exercises Photon networking. Awake either opens an offline one-player room or connects using the
 * saved settings, and OnConnectedToMaster then joins or creates a shared four-player room. Update
 * maps keys to test actions: Space and Keypad1 send RPCs to all clients, and X loads a save,
 * strips it and broadcasts it as Base64 text. C asks for a sync to the master's game, and V spawns
 * a networked prop. OnPhotonSerializeView streams hunger, thirst and rest.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Serialization;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;


public class PhotonTest : MonoBehaviourPunCallbacks
{
    public bool isSinglePlayer;
    /// <summary>
    /// Hunger, thirst and rest travel as ints, so fractions are lost on both ends. For example,
    /// 42.7 is sent and stored as 42.
    /// </summary>
    [Range(0,100)]public float hunger;
    public float thirst;
    public float rest;
    void Awake()
    {
        if (isSinglePlayer)
        {
            // Offline mode lets CreateRoom work without a server, so RPCs still run locally; the
            // return skips connecting.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("SinglePlayerRoom", new RoomOptions() { MaxPlayers = 1, CleanupCacheOnLeave = true},null);
            return;
        }
        // Clears any fixed region before connecting with the project's settings.
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "";
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("Connected to master");
        // In offline mode this master callback still fires, so the check keeps the single-player
        // path out of the shared room.
        if (!isSinglePlayer)
            PhotonNetwork.JoinOrCreateRoom("PhotonTestRoom", new RoomOptions() { MaxPlayers = 4, CleanupCacheOnLeave = true }, TypedLobby.Default, null);
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            
            // RpcTarget.All also runs Hey on the sender.
            photonView.RPC("Hey",RpcTarget.All,1);
        }
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            // Sends mixed parameter types in one RPC: an int, an int array, an enum and an enum
            // array. SendArray reads indices 0 to 2, so both arrays need at least three entries.
            photonView.RPC("SendArray",RpcTarget.All,1,new int[] { 29440,29696,30208},BuildingType.Heal_Turret,new BuildingType[] { BuildingType.Bridge, BuildingType.Cobblestone_Ground, BuildingType.Cobblestone_Road_Flat });
            
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            
            
            string gameString=ReadWriteTextFile.ReadString("boatyard",false,".hvd");
            // Replaces Game.current itself with the loaded save; only the clone below gets
            // stripped.
            Game.current = SaveLoad.GetGameFromString(gameString);
            print("gameString:"+gameString);
            // The clone drops the screenshot, buildings, characters, jobs and cabin furniture
            // before serializing, so only the remaining game state is sent.
            Game gg=Game.current.Clone();
            gg.screenshot = "";
            gg.buildingSaveDatas = new BuildingSaveData[0];
            gg.characterSaveDatas= new CharacterSaveData[0];
            gg.jobSaveDatas = new JobSaveData[0];
            gg.furnitureListCabin=new List<FurnitureObject>();
            System.IO.MemoryStream _MemoryStream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _BinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            _BinaryFormatter.Serialize(_MemoryStream, gg);
            // BinaryFormatter output is encoded as Base64 so it fits into a string RPC and the
            // clipboard.
            string s = System.Convert.ToBase64String(_MemoryStream.ToArray());
            GUIUtility.systemCopyBuffer = s;
            photonView.RPC("SendCurrentGame",RpcTarget.All,s);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            MultiplayerEvents.instance.syncAllClientsToMasterCurrentGame();
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            PhotonNetwork.Instantiate("CafeProps/_Distiller", new Vector3(Random.Range(-3f,3f), 0, Random.Range(-3f,3f)), Quaternion.identity);
        }

    }



    [PunRPC]
    void Hey(int i)
    {
        print("Hey:"+i);
    }
    
    [PunRPC]
    void SendArray(int i, int[] array,BuildingType buildingType,BuildingType[] buildingTypes)
    {
        print("i:"+i+"\narray:"+array[0]+","+array[1]+","+array[2]+"\nBuildingType:"+buildingType+"\nbuildingTypes:"+buildingTypes[2]);
    }
    [PunRPC]
    void SendCurrentGame(string s)
    {
        print("received:"+s);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Write and read order must match exactly: hunger, thirst, rest.
        if (stream.IsWriting)
        {
            stream.SendNext((int)this.hunger);
            stream.SendNext((int)this.thirst);
            stream.SendNext((int)this.rest);
            print("Send");
        }
        else
        {
            // Values were sent as boxed ints, so they are unboxed as int and then widened back to
            // float.
            this.hunger = (int)stream.ReceiveNext();
            this.thirst = (int)stream.ReceiveNext();
            this.rest = (int)stream.ReceiveNext();
            print("Receive");
        }
    }
   

}
