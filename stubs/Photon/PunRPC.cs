// Stand-in for Photon PUN's PunRPC attribute, which marks methods callable through PhotonView.RPC (see README).
using System;

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public partial class PunRPC : Attribute
    {
    }
}
