/*
 * Shows the warning panel only in itch experimental builds and offers a Quit action that closes
 * the application.
 */
using UnityEngine;

public class ExperimentalWarningPanel : MonoBehaviour
{
    public GameObject experimentalWarningPanel;

    private void Start()
    {
        experimentalWarningPanel.SetActive(Main.instance.gameData.isItchExperimental);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
