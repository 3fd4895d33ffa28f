// Stand-in for Epic Online Services' PlatformInterface (see README).
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Ecom;

namespace Epic.OnlineServices.Platform
{
    public partial class PlatformInterface
    {
        public EcomInterface GetEcomInterface()
        {
            return new EcomInterface();
        }

        public ConnectInterface GetConnectInterface()
        {
            return new ConnectInterface();
        }

        /// <summary>
        /// Empty here; the SDK frees the platform.
        /// </summary>
        public void Release()
        {
        }
    }
}
