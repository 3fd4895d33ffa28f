// Stand-in for the PlayFab SDK's client request and result models (see README).
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    public partial class EntityKey
    {
        /// <summary>
        /// The SDK's EntityKey also carries the entity's Type; this stub keeps only the Id.
        /// </summary>
        public string Id;
    }

    public partial class EntityTokenResponse
    {
        public EntityKey Entity;
    }

    public partial class LoginWithEmailAddressRequest
    {
        public string Email;
        public string Password;
        public string TitleId;
    }

    public partial class LoginResult
    {
        public EntityTokenResponse EntityToken;
        public string PlayFabId;
        public string SessionTicket;
    }

    public partial class RegisterPlayFabUserRequest
    {
        public string Email;
        public string Password;
        public bool? RequireBothUsernameAndEmail;
        public string TitleId;
    }

    public partial class RegisterPlayFabUserResult
    {
        public EntityTokenResponse EntityToken;
        public string PlayFabId;
        public string SessionTicket;
    }

    public partial class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public partial class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public partial class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public partial class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public partial class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public partial class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public partial class UpdatePlayerStatisticsResult
    {
    }

    public partial class PlayerLeaderboardEntry
    {
        /// <summary>
        /// The SDK's entry also carries the player's Profile; this stub has only these four values.
        /// </summary>
        public string DisplayName;
        public string PlayFabId;
        public int Position;
        public int StatValue;
    }

    public partial class GetLeaderboardRequest
    {
        public int? MaxResultsCount;
        public int StartPosition;
        public string StatisticName;
    }

    public partial class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public partial class GetLeaderboardAroundPlayerRequest
    {
        public int? MaxResultsCount;
        public string StatisticName;
    }

    public partial class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public partial class UserDataRecord
    {
        /// <summary>
        /// The SDK's record also carries LastUpdated and Permission; here only the stored string is
        /// kept.
        /// </summary>
        public string Value;
    }

    public partial class GetUserDataRequest
    {
        public List<string> Keys;
        public string PlayFabId;
    }

    public partial class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public partial class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public partial class UpdateUserDataResult
    {
    }
}
