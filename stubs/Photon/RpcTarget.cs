// Stand-in for Photon PUN's RpcTarget (see README).
namespace Photon.Pun
{
    public enum RpcTarget
    {
        All,
        Others,
        MasterClient,
        AllBuffered,
        OthersBuffered,
        AllViaServer,
        AllBufferedViaServer
    }
}
