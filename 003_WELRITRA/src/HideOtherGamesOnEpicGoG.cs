/*
 * Decides once at start whether this object shows, using the link and platform flags in the game
 * data.
 */
using UnityEngine;

public class HideOtherGamesOnEpicGoG : MonoBehaviour
{
    private void Start()
    {
        bool active = true;

        if (!Main.instance.gameData.isSteam || Main.instance.gameData.forceDisallowLinks)
        {
            active = false;
        }
        // Checked second, so a web build or forceAllowLinks shows the object even when the check
        // above hid it.
        if (Game.isWebGL() || Main.instance.gameData.forceAllowLinks)
        {
            active = true;
        }
        gameObject.SetActive(active);
    }
}
