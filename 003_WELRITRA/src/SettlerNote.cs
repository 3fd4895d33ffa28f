/*
 * A single timed message row: Display fills in the text, icon and colour and starts a countdown,
 * and Update shrinks the fill bar until it deactivates the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettlerNote : MonoBehaviour
{
    public Image icon;
    public Image image;
    public Image fill;
    public PopupScript popupScript;
    public TMPro.TextMeshProUGUI text;
    float elapsed;
    float msgDuration = 15;
    void Update()
    {
        // The timer counts down, so with a 15-second duration and 6 seconds left the bar is 0.4
        // full.
        elapsed -= Time.deltaTime;
        fill.fillAmount = (elapsed / msgDuration);

        if (elapsed <= 0)
        {
            Deactivate();
        }
    }

    public void Display(string msg, Chat.MessageType messageType, float duration)
    {
        gameObject.SetActive(true);
        // The newest note moves to the top of the group.
        transform.SetAsFirstSibling();
        text.text = msg;
        elapsed = msgDuration = duration;

        // Colour and icon are looked up through the first logbook entry, so the logbook must hold
        // at least one entry.
        var color = Logbook.instance.logEntries[0].GetColor(messageType);
        color.a = 0.8f;
        fill.color = color;

        icon.sprite = Logbook.instance.logEntries[0].GetSprite(messageType);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
