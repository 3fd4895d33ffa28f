// Stand-in for Epic Online Services' Auth interface: the service cannot be reached, so a login answers
// NoConnection through its callback (see README).
namespace Epic.OnlineServices.Auth
{
    public enum LoginCredentialType
    {
        Password = 0,
        ExchangeCode = 1,
        PersistentAuth = 2,
        DeviceCode = 3,
        Developer = 4,
        RefreshToken = 5,
        AccountPortal = 6,
        ExternalAuth = 7
    }

    [System.Flags]
    public enum AuthScopeFlags
    {
        NoFlags = 0,
        BasicProfile = 1,
        FriendsList = 2,
        Presence = 4
    }

    public partial struct Credentials
    {
        public Utf8String Token { get; set; }
        public LoginCredentialType Type { get; set; }
    }

    public partial struct LoginOptions
    {
        public Credentials? Credentials { get; set; }
        public AuthScopeFlags ScopeFlags { get; set; }
    }

    public partial struct LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public delegate void OnLoginCallback(ref LoginCallbackInfo data);

    public partial class AuthInterface
    {
        public void Login(ref LoginOptions options, object clientData, OnLoginCallback completionDelegate)
        {
            LoginCallbackInfo info = new LoginCallbackInfo { ResultCode = Result.NoConnection };
            if (completionDelegate != null)
            {
                // Called at once inside Login; the SDK signs in through the service and calls back
                // later, during the platform's Tick.
                completionDelegate(ref info);
            }
        }
    }
}
