/*
 * Runs a short end screen: the "to be continued" text animates, the second line appears after two
 * seconds, and the button that loads the game scene appears two seconds later, so the player
 * cannot leave during the first four seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToBeContinuedScene : MonoBehaviour
{
    public Button loadGameSceneBtn;

    public AnimatedTextTMP toBeContinuedText, newGamePlusUpdateText;

    private IEnumerator Start()
    {
        loadGameSceneBtn.onClick.AddListener(LoadGameScene);
        newGamePlusUpdateText.gameObject.SetActive(false);
        loadGameSceneBtn.gameObject.SetActive(false);
        toBeContinuedText.animateText(LoadJournalStrings.GetKey("To be continued..."));
        yield return new WaitForSeconds(2);
        newGamePlusUpdateText.gameObject.SetActive(true);
        newGamePlusUpdateText.animateText(LoadJournalStrings.GetKey("NewGamePlusUpdateComingLater"));
        yield return new WaitForSeconds(2);
        loadGameSceneBtn.gameObject.SetActive(true);
    }

    private void LoadGameScene()
    {
        SceneManager.LoadScene(Scenes.getGameScene());
    }
}
