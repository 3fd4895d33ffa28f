/*
 * Shows "v" plus the application version. Unless showSuffix is off, it appends edition, platform
 * and channel tags. For example, a Steam demo outside the web gives v<version>-Demo followed by
 * the Steam sprite.
 */
using TMPro;
using UnityEngine;

public class VersionText : MonoBehaviour
{
    public TMP_Text text;
    public bool showSuffix = true;

    private void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    void Start()
    {
        text.text = "v" + Application.version; 

        if (!showSuffix)
            return;

        if (Main.instance.gameData.isDemo)
        {
            text.text += "-Demo";
        } 
        else
        {
            text.text += "-Full";
        }

        if(Game.isWebGL())
        {
            text.text += "-Web";
        }

        // "EXP" is appended with no hyphen, so a web build reads "...-WebEXP".
        if(Main.instance.gameData.IsSteamExperimental || SaveLoad.settings.isItchExperimental)
        {
            text.text += "EXP";
        }

        if(Main.instance.gameData.isSteam)
        {
            // The tag draws the sprite named Steam from the TextMeshPro sprite asset.
            text.text += "<sprite name=Steam>";
        }
    }
}
