// Stand-in for Photon Realtime's Player: a client in a room; offline only the local one exists (see README).
namespace Photon.Realtime
{
    public partial class Player
    {
        public Player(string nickName, int actorNumber, bool isLocal)
        {
            NickName = nickName;
            ActorNumber = actorNumber;
            IsLocal = isLocal;
        }

        public int ActorNumber { get; private set; }

        public bool IsLocal { get; private set; }

        public string NickName { get; set; }

        public string UserId { get; set; }

        /// <summary>
        /// Set by the game's PhotonNetwork, which keeps the room (offline: the local player is the master).
        /// </summary>
        public bool IsMasterClient { get; set; }

        public override string ToString()
        {
            return "#" + ActorNumber.ToString("00") + " '" + NickName + "'";
        }
    }
}
