// Stand-in for Photon's ServerSettings and AppSettings: kept values only, no server is ever reached (see README).
using Photon.Realtime;

namespace Photon.Pun
{
    public partial class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }
}

namespace Photon.Realtime
{
    public partial class AppSettings
    {
        public string AppIdRealtime;
        public string AppVersion;
        public bool UseNameServer = true;
        public string FixedRegion;
        public string Server;
    }
}
