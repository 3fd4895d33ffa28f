/*
 * Opens a link through Application.OpenURL as soon as the pointer is pressed on this UI element.
 * The url field defaults to the studio site, and a subclass or the inspector can replace it. The
 * shared link constants and OpenURLStatic let other code open the same addresses without an
 * instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;

public class OpenURL : MonoBehaviour, IPointerDownHandler
{
    public string url = "https://studio.example";
    public const string purchaseURL = "steam://store/STEAM_APP_ID";
    public const string discordURL = "https://studio.example/discord";
    public const string forumURL = "https://steamcommunity.com/app/STEAM_APP_ID/discussions/";
    public const string newsURL = "https://steamcommunity.com/app/STEAM_APP_ID/allnews/";
    /// <summary>
    /// The community link; no other community link is held here, so it is the Discord one.
    /// </summary>
    public static string GetDiscordOrQQurl => discordURL;



    [DllImport("__Internal", EntryPoint = "openWindow")]
    private static extern void openWindow(string url);



    /// <summary>
    /// The link fires on pointer down, not on release.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OpenLinkInNewTab();
    }

    private void OpenLinkInNewTab()
    {
        Application.OpenURL(url);
    }
    public static void OpenURLStatic(string url)
    {
        Application.OpenURL(url);
    }
}
