/*
 * Sets the url of the sibling OpenURL component once at start, based on the game that gameToOpen
 * picks. When game data disallows links, every choice gets the same fixed page. Otherwise Steam
 * builds get a steam protocol link that opens the store in the client, and other builds get the
 * web store page.
 */
using UnityEngine;

[RequireComponent(typeof(OpenURL))]
public class OpenGameURL : MonoBehaviour
{
    public GameURL gameToOpen;

    public enum GameURL
    {
        Havendock, Stormbridge, Last_Fuse, Siegeturtle, Fading_Echoes, WizardIslandDlc
    }

    void Start()
    {
        // This takes priority over gameToOpen and returns before any per-game choice.
        if (Main.instance.gameData.forceDisallowLinks)
        {
            GetComponent<OpenURL>().url = "https://yyzstudio.com";
            return;
        }
        
        // Fading_Echoes has no Steam branch and gets the same web page in both builds.
        if (gameToOpen == GameURL.Havendock)
            GetComponent<OpenURL>().url = Main.instance.gameData.isSteam ? "steam://store/2020710" : "https://store.steampowered.com/app/2020710/Havendock/";
        else if (gameToOpen == GameURL.Stormbridge)
            GetComponent<OpenURL>().url = Main.instance.gameData.isSteam ? "steam://store/3362750" : "https://store.steampowered.com/app/3362750/Stormbridge/";
        else if (gameToOpen == GameURL.Last_Fuse)
            GetComponent<OpenURL>().url = Main.instance.gameData.isSteam ? "steam://store/3558060" : "https://store.steampowered.com/app/3558060/Last_Fuse/";
        else if (gameToOpen == GameURL.Siegeturtle)
            GetComponent<OpenURL>().url = Main.instance.gameData.isSteam ? "steam://store/3959050" : "https://store.steampowered.com/app/3959050/Siegeturtle/";
        else if (gameToOpen == GameURL.WizardIslandDlc)
            GetComponent<OpenURL>().url = Main.instance.gameData.isSteam ? "steam://store/4156780" : "https://store.steampowered.com/app/4156780/Havendock__Wizard_Island_DLC/";
        else if (gameToOpen == GameURL.Fading_Echoes)
            GetComponent<OpenURL>().url = "https://yyzstudio.com/fading-echoes/";
    }
}
