// Stand-in for Epic Online Services' Connect interface: the service cannot be reached, so every call answers
// NoConnection through its callback (see README).
namespace Epic.OnlineServices.Connect
{
    public partial struct LoginCallbackInfo
    {
        public Result ResultCode { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public partial struct CreateUserOptions
    {
        public ContinuanceToken ContinuanceToken { get; set; }
    }

    public partial struct CreateUserCallbackInfo
    {
        public Result ResultCode { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public delegate void OnCreateUserCallback(ref CreateUserCallbackInfo data);

    public partial class ConnectInterface
    {
        public void CreateUser(ref CreateUserOptions options, object clientData, OnCreateUserCallback completionDelegate)
        {
            CreateUserCallbackInfo info = new CreateUserCallbackInfo { ResultCode = Result.NoConnection };
            if (completionDelegate != null)
            {
                completionDelegate(ref info);
            }
        }
    }
}
