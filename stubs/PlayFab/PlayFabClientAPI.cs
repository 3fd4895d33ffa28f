// Stand-in for the PlayFab SDK's client API: the service cannot be reached, so every call answers through its
// error callback, a frame later as the real SDK does, with ServiceUnavailable (see README).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static partial class PlayFabSettings
    {
        public static string TitleId = "";
    }

    public static partial class PlayFabClientAPI
    {
        /// <summary>
        /// Each method here ignores its request and resultCallback and sends nothing. The PlayFab
        /// SDK would send the request and call resultCallback on success.
        /// </summary>
        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/LoginWithEmailAddress", errorCallback);
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/RegisterPlayFabUser", errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/UpdateUserTitleDisplayName", errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/GetTitleData", errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/UpdatePlayerStatistics", errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/GetLeaderboard", errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/GetLeaderboardAroundPlayer", errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/GetUserData", errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabHttp.Fail("/Client/UpdateUserData", errorCallback);
        }
    }

    /// <summary>
    /// The SDK's request runner: an object that lives across scenes and hands the answers to the callbacks in
    /// its Update. Here every answer is the error for an unreachable service.
    /// </summary>
    public partial class PlayFabHttp : MonoBehaviour
    {
        static PlayFabHttp instance;
        readonly List<Action> pending = new List<Action>();

        internal static void Fail(string apiEndpoint, Action<PlayFabError> errorCallback)
        {
            PlayFabError error = new PlayFabError
            {
                ApiEndpoint = apiEndpoint,
                HttpCode = 503,
                Error = PlayFabErrorCode.ServiceUnavailable,
                ErrorMessage = "Cannot reach the PlayFab service."
            };
            if (instance == null)
            {
                GameObject go = new GameObject("PlayFabHttp");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<PlayFabHttp>();
            }
            instance.pending.Add(delegate
            {
                if (errorCallback != null)
                {
                    errorCallback(error);
                }
            });
        }

        void Update()
        {
            if (pending.Count == 0)
            {
                return;
            }
            Action[] answers = pending.ToArray();
            pending.Clear();
            foreach (Action answer in answers)
            {
                answer();
            }
        }
    }
}
