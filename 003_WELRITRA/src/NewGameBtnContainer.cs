/*
 * Shows the new-game button only while in the main menu, rechecked on every enable, and sends its
 * clicks to character selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameBtnContainer : MonoBehaviour
{
    public SavefileManager sfm;
    public Button newGameBtn;

    void Start()
    {
        newGameBtn.onClick.AddListener(ClickedNewGame);
    }

    private void OnEnable()
    {
        newGameBtn.gameObject.SetActive(Scenes.isMainMenu);
    }

    void ClickedNewGame()
    {
        MainMenu.instance.GoToCharacterSelect();
    }
}
