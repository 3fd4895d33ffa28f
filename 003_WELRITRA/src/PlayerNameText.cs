/*
 * Shows the current game's player name in a label. It refreshes once at Start and again each time
 * the character-select UI raises its name-or-skin event.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class PlayerNameText : MonoBehaviour
{
    public CharSelectUI charSelectUi;
    public TMP_Text text;
    public Image avatar;
    // Start is called before the first frame update
    void Start()
    {
        charSelectUi.onChangeNameOrSkin += UpdateText;
        UpdateText();
    }

    void UpdateText()
    {
        text.text = Game.current.playerName;
    }

    public void UpdateAvatar()
    {
    }
}
