// Stand-in for PlayEveryWare's EOSManager: the EOS SDK is not initialised here, so there is no platform and no
// signed-in user, and every service call answers NoConnection (see README).
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Ecom;
using Epic.OnlineServices.Platform;
using UnityEngine;

namespace PlayEveryWare.EpicOnlineServices
{
    public partial class EOSManager : MonoBehaviour
    {
        public delegate void OnConnectLoginCallback(Epic.OnlineServices.Connect.LoginCallbackInfo loginCallbackInfo);

        public static EOSSingleton Instance { get; } = new EOSSingleton();

        public partial class EOSSingleton
        {
            public PlatformInterface GetEOSPlatformInterface()
            {
                // Always null in this stub; PlayEveryWare's manager returns the platform it
                // created at startup.
                return null;
            }

            public EpicAccountId GetLocalUserId()
            {
                return null;
            }

            public ProductUserId GetProductUserId()
            {
                return null;
            }

            public AuthInterface GetEOSAuthInterface()
            {
                return new AuthInterface();
            }

            public AchievementsInterface GetEOSAchievementInterface()
            {
                return new AchievementsInterface();
            }

            public EcomInterface GetEOSEcomInterface()
            {
                return new EcomInterface();
            }

            public void StartConnectLoginWithEpicAccount(EpicAccountId epicAccountId, OnConnectLoginCallback onConnectLoginCallback)
            {
                if (onConnectLoginCallback != null)
                {
                    // Called at once with NoConnection.
                    onConnectLoginCallback(new Epic.OnlineServices.Connect.LoginCallbackInfo { ResultCode = Result.NoConnection });
                }
            }
        }
    }
}
