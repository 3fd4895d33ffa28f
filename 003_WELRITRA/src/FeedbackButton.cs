/*
 * Removes whichever OpenURLLocalized component does not fit the build, keeping the demo link in
 * Steam demo builds and the early-access link otherwise.
 */
using UnityEngine;

public class FeedbackButton : MonoBehaviour
{
    public OpenURLLocalized demoURL;
    public OpenURLLocalized earlyAcessURL;

    private void Start()
    {
        if (Main.instance.gameData.isSteamDemo)
            Destroy(earlyAcessURL);
        else
            Destroy(demoURL);
    }
}
