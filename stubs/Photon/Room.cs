// Stand-in for Photon Realtime's Room, RoomOptions and TypedLobby (see README).
using System.Collections.Generic;

namespace Photon.Realtime
{
    public partial class RoomOptions
    {
        public byte MaxPlayers;
        public bool CleanupCacheOnLeave = true;
    }

    public partial class Room
    {
        public Room(string roomName, RoomOptions options)
        {
            Name = roomName;
            IsOpen = true;
            IsVisible = true;
            if (options != null)
            {
                MaxPlayers = options.MaxPlayers;
            }
        }

        public string Name { get; private set; }

        public byte MaxPlayers { get; set; }

        public bool IsOpen { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// The players in the room, by actor number; the game's PhotonNetwork adds the local player.
        /// </summary>
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();

        public int PlayerCount
        {
            get { return Players.Count; }
        }
    }

    public partial class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }
}
