/*
 * Offers a one-click load of the newest save. Start asks SavefileManager for the latest game and
 * shows its file name on the button, or hides the button when there is no save; a click loads that
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ContinueLatestSaveButton : MonoBehaviour
{
    public Button button;
    public TMP_Text savefileNameText;

    private Game latestGame; 

    private void Reset()
    {
        button = GetComponent<Button>();
    }

    private void Start()
    {
        button.onClick.AddListener(ClickedBtn);
        latestGame = SavefileManager.GetLatestSavefile();
        if(latestGame != null)
        {
            savefileNameText.text = latestGame.fileName;
        }
        else
        {
            button.gameObject.SetActive(false);
        }
    }

    void ClickedBtn()
    {
        CanvasGlobal.instance.savefileManager.Load(latestGame);
    }
}
