/*
 * Uploads the current game to the cloud when clicked in a game scene. Players who are not logged
 * in, or are guests, get a popup and the sign-in panel instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubmitStatsButton : MonoBehaviour
{
    TextMeshProUGUI text;
    Button button;

    void Awake()
    {
        text = GetComponentInChildren<TextMeshProUGUI>();
        button = GetComponent<Button>();
        button.onClick.AddListener(ClickedBtn);
    }

    void OnEnable()
    {
        // Outside a game scene only the image and the label are hidden; the click handler checks
        // the scene again itself.
        button.image.enabled = text.enabled = Scenes.isGameScene;
    }

    void ClickedBtn()
    {
        if(Scenes.isGameScene)
        {
            if (LoginPlayFab.isLoggedInAndNotGuest)
            {
                ImportExportButton.UploadGameToCloud(Game.current);
            }               
            else
            {
                PopupBox.instance.OpenPopup(PopupType.NeedAccountToSubmitStats);

                SignInPanel signInPanel = FindObjectOfType<LoginPlayFab>().signInPanel;
                signInPanel.OpenSignInPanel();
            }
        }     
    }
}
