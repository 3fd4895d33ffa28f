// Stand-in for ExitGames.Client.Photon (the Photon transport): Hashtable, SendOptions, EventData (see README).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public partial class Hashtable : Dictionary<object, object>
    {
    }

    public partial struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };

        public bool Reliability;
    }

    public partial class EventData
    {
        public byte Code;
        public object CustomData;
        public int Sender;
    }
}
