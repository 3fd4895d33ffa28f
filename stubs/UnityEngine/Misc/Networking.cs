// Stand-in for the Unity engine: web requests (see README). There is no network: every request fails.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class DownloadHandler
    {
        public string text => "";
    }

    public partial class UnityWebRequest : System.IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public string url { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri };

        // Answers at once with a connection failure: the operation is already done.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.ConnectionError;
            error = "Cannot connect to destination host";
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }

        public void Dispose() { }
    }
}
