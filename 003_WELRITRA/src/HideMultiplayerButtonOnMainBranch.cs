/*
 * Shows this object at start only when the game data flags an experimental branch build.
 */
using UnityEngine;

public class HideMultiplayerButtonOnMainBranch : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(Main.instance.gameData.IsSteamExperimental);
    }
}
