/*
 * On Steam builds, replaces the OpenURL component's address with a Steam news page, while other
 * builds keep theirs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevlogButton : MonoBehaviour
{
    void Start()
    {
        if (Main.instance.gameData.isSteam)
        {
            GetComponent<OpenURL>().url = "https://steamcommunity.com/app/STEAM_APP_ID/allnews/";
        }
    }
}
