// Stand-in for the Unity engine: web requests (see README). There is no network: every request fails.
namespace UnityEngine
{
    // Nothing is sent: the fields are not kept.
    public partial class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddField(string fieldName, int i) { }
    }
}

namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public partial class DownloadHandler
    {
        public string text => "";
    }

    public partial class UnityWebRequest : System.IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2 }

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest();

        // Answers at once with a connection failure: the operation is already done.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.ConnectionError;
            error = "Cannot connect to destination host";
            var op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }

        public void Dispose() { }
    }
}
