// Stand-in for the PlayFab SDK's PlayFabError and PlayFabErrorCode (see README).
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Unknown = 1,
        ConnectionError = 2,
        Success = 0,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidEmailAddress = 1005,
        EmailAddressNotAvailable = 1006,
        InvalidUsername = 1007,
        InvalidPassword = 1008,
        UsernameNotAvailable = 1009,
        NameNotAvailable = 1058,
        ServiceUnavailable = 1123,
        InvalidEmailOrPassword = 1142,
        ProfaneDisplayName = 1253
    }

    public partial class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        public string GenerateErrorReport()
        {
            StringBuilder report = new StringBuilder();
            if (ApiEndpoint != null)
            {
                report.Append(ApiEndpoint).Append(": ");
            }
            report.Append(ErrorMessage);
            if (ErrorDetails != null)
            {
                foreach (KeyValuePair<string, List<string>> detail in ErrorDetails)
                {
                    // Each key gets one line with its messages joined by commas, whereas the SDK
                    // writes a separate line for each message.
                    report.Append("\n").Append(detail.Key).Append(": ").Append(string.Join(", ", detail.Value));
                }
            }
            return report.ToString();
        }
    }
}
