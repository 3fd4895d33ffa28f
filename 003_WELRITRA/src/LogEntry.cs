/*
 * Shows one row of the log. Display turns the row on, moves it to the top of its parent, sets its
 * text and picks a background colour and icon by using the message type's integer value as an
 * array index. If that index is outside either array, the row falls back to the first colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LogEntry : MonoBehaviour
{
    public Image icon, image;
    public PopupScript popupScript;
    public TextMeshProUGUI text;
    public Sprite[] sprites;
    public Color[] messageBgColors;
    public Chat.MessageType messageType = Chat.MessageType.NotInitialized;

    public void Display(string msg, Chat.MessageType messageType)
    {
        gameObject.SetActive(true);
        // Moving the reused row to first sibling is what makes Logbook.AddEntry's last child the
        // least recently written row.
        transform.SetAsFirstSibling();
        text.text = msg;
        this.messageType = messageType;
        int index = (int)messageType;

        // The index must fit both arrays. Otherwise the popup body is cleared, colour 0 is used
        // and the icon keeps its previous sprite.
        if (index < sprites.Length && index < messageBgColors.Length)
        {
            image.color = messageBgColors[index];
            this.icon.sprite = sprites[index];
        } else
        {
            popupScript.body = "";
            image.color = messageBgColors[0];
        }
    }

    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }

    /// <summary>
    /// Unlike Display, there is no range check here, so the type's integer value must be a valid
    /// index into messageBgColors.
    /// </summary>
    public Color GetColor(Chat.MessageType messageType)
    {
        return messageBgColors[(int)messageType];
    }

    public Sprite GetSprite(Chat.MessageType messageType)
    {
        return sprites[(int)messageType];
    }
}
