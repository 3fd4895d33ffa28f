// Stand-in for Photon PUN's MonoBehaviourPun and MonoBehaviourPunCallbacks (see README).
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public partial class MonoBehaviourPun : MonoBehaviour
    {
        PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null)
                {
                    // This stub's PhotonView.Get looks only on this object, while PUN's also
                    // searches its parents, so a view on a parent object gives null here.
                    pvCache = PhotonView.Get(this);
                }
                return pvCache;
            }
        }
    }

    /// <summary>
    /// The callbacks are empty virtual methods; the game's PhotonNetwork calls them on its offline path.
    /// </summary>
    public partial class MonoBehaviourPunCallbacks : MonoBehaviourPun, IInRoomCallbacks
    {
        public virtual void OnConnected()
        {
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnDisconnected(DisconnectCause cause)
        {
        }

        public virtual void OnCreatedRoom()
        {
        }

        public virtual void OnCreateRoomFailed(short returnCode, string message)
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnJoinRoomFailed(short returnCode, string message)
        {
        }

        public virtual void OnJoinRandomFailed(short returnCode, string message)
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnPlayerEnteredRoom(Player newPlayer)
        {
        }

        public virtual void OnPlayerLeftRoom(Player otherPlayer)
        {
        }

        public virtual void OnMasterClientSwitched(Player newMasterClient)
        {
        }
    }
}
