// Stand-in for Photon Realtime's RaiseEventOptions and ReceiverGroup (see README).
namespace Photon.Realtime
{
    public enum ReceiverGroup : byte
    {
        Others = 0,
        All = 1,
        MasterClient = 2
    }

    public partial class RaiseEventOptions
    {
        public ReceiverGroup Receivers;
    }
}
