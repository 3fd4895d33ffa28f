using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Admin tool for removing a player's scores from the leaderboards.
/// </summary>
public class LeaderboardAdmin : MonoBehaviour
{
    public void DeleteFromAllLeaderboards(CSteamID steamId) {
        foreach(var leaderboardName in SteamLeaderboardManager.s_leaderboardNames) {
            this.DeleteBySteamId(steamId, leaderboardName);
        }
    }

    /// <summary>
    /// Maps the name to a numeric id by asking Steam for the name of each known id; an unmatched
    /// name is logged and skipped.
    /// </summary>
    public void DeleteBySteamId(CSteamID steamId, string leaderboardName)
    {
        uint leaderboardId = 0;
        for (int i = 0; i < leaderboardIds.Length; i++) {
            var id = leaderboardIds[i];
            if (SteamUserStats.GetLeaderboardName(new SteamLeaderboard_t(id)) == leaderboardName) {
                leaderboardId = id;
                break;
            }
        }
        if (leaderboardId == 0) {
            Debug.LogError($"No leaderboard found matching name: {leaderboardName}");
            return;
        }

        StartCoroutine(
            DeleteLeaderboardScoreCoroutine(leaderboardId, steamId.m_SteamID)
        );
    }

    /// <summary>
    /// WARNING: This is to be used internally by developers with a publisher web API key.
    /// To run it, call StartCoroutine(DeleteLeaderboardScoreCoroutine()) from your MonoBehaviour.
    ///
    /// Required:
    ///   - publisherKey     : Your Steam Web API key obtained from the Steam Partner site.
    ///   - leaderboardId    : The Steam leaderboard ID, which is obtained by leaderboardName.
    ///   - steamId          : The Steam ID of the user whose score will be deleted.
    ///   - appId            : The Steam App ID for your game.
    /// </summary>
    private IEnumerator DeleteLeaderboardScoreCoroutine(uint leaderboardId, ulong steamId)
    {
        // All three values must be set before the request is sent.
        if (string.IsNullOrEmpty(publisherKey) || leaderboardId == 0 || steamId == 0)
        {
            Debug.LogError("Missing required fields. Check publisherKey, leaderboardId, or steamId.");
            yield break;
        }

        Debug.Log($"Deleting score for SteamID {steamId} from leaderboard {leaderboardId}...");

        // Build the form fields exactly as required by the Steam API
        WWWForm form = new WWWForm();
        form.AddField("key", publisherKey);
        // The app id and leaderboard id are sent as int, so values above int.MaxValue would wrap
        // negative.
        form.AddField("appid", (int)appId);
        form.AddField("leaderboardid", (int)leaderboardId);
        form.AddField("steamid", steamId.ToString());

        // The endpoint for removing a leaderboard score:
        string removeUrl = "https://partner.steam-api.com/ISteamLeaderboards/DeleteLeaderboardScore/v1/";

        // The using block disposes the request after the response has been logged.
        using (UnityWebRequest req = UnityWebRequest.Post(removeUrl, form))
        {
            yield return req.SendWebRequest();
            if (req.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Delete failed ({leaderboardId}): {req.error}\n{req.downloadHandler.text}");
            }
            else
            {
                Debug.Log($"Delete success for leaderboard {leaderboardId}:\n{req.downloadHandler.text}");
            }
        }
    }


    // everything needed to make requests to the steam server.
    private string publisherKey = "YOUR_PUBLISHER_WEB_API_KEY";
    /// <summary>
    /// An app id of 0 is sent as-is; only the key, leaderboard id and steam id are validated.
    /// </summary>
    private uint appId = 0; // YOUR_STEAM_APP_ID
    // all these leaderboard id's are public numbers so people can download them.
    private uint[] leaderboardIds = new uint[] {17516585, 17516660, 17516657, 17516587, 17516590, 17516656, 17516654, 17516652, 17516584, 17516591};
}
