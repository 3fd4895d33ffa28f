// Stand-in for Photon PUN's PhotonStream, IPunObservable and PhotonMessageInfo (see README).
using System.Collections.Generic;
using Photon.Realtime;

namespace Photon.Pun
{
    /// <summary>
    /// Offline nothing is sent; the stream only keeps what is written, in order, so it can be read back.
    /// </summary>
    public partial class PhotonStream
    {
        readonly List<object> data = new List<object>();
        int readIndex;

        public PhotonStream(bool write)
        {
            IsWriting = write;
        }

        public bool IsWriting { get; private set; }

        public void SendNext(object obj)
        {
            data.Add(obj);
        }

        public object ReceiveNext()
        {
            return data[readIndex++];
        }
    }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public partial struct PhotonMessageInfo
    {
        public readonly Player Sender;
        public readonly PhotonView photonView;
        readonly int timeInt;

        public PhotonMessageInfo(Player player, int timestamp, PhotonView view)
        {
            Sender = player;
            timeInt = timestamp;
            photonView = view;
        }
    }
}
