/*
 * One row in the player-prefs slot list. SetGame shows a game's savefileName with its building and
 * character counts. The button copies that game's encrypted string to the clipboard, switches to
 * the savefile manager and tells the player to press Import, which reads the clipboard through
 * ImportExportSave.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerPrefSaveSlot : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Button exportStringBtn;

    public Game game;
    void Start()
    {
        exportStringBtn.onClick.AddListener(ClickedBtn);
    }

    public void SetGame(Game g)
    {
        game = g;
        text.text = "Save File: " + game.savefileName + "\n<sprite name=House>" + g.buildingSaveDatas.Length + " , <sprite name=People>" + g.characterSaveDatas.Length;
    }

    public void ClickedBtn()
    {
        GUIUtility.systemCopyBuffer = SaveLoad.getSaveFileStringEncrypted(game);

        PlayerPrefSaveSlots.instance.Close();
        CanvasGlobal.instance.savefileManager.Open();
        PopupBox.instance.OpenPopup("After pressing Okay, press the '<b>Import</b>' button at the bottom and your savefile should appear.",
            "Save string copied!", "Okay", "");
    }

}
