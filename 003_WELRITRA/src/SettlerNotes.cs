/*
 * Shows short messages by reusing a fixed pool of SettlerNote children under noteGroup, all hidden
 * in Awake.
 */
using UnityEngine;

public class SettlerNotes : MonoBehaviour
{
    public Transform noteGroup;
    public static SettlerNotes instance;

    private void Awake()
    {
        instance = this;
        foreach (Transform n in noteGroup)
            n.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    public void AddEntry(string msg, Chat.MessageType messageType, float duration = 15)
    {
        // The last child is reused whether it is showing or not. Display moves it to the first
        // position, so each new message takes over the row that has gone longest without one.
        int lastNote = noteGroup.childCount - 1;
        noteGroup.GetChild(lastNote).GetComponent<SettlerNote>().Display(msg, messageType, duration);
    }

    /// <summary>
    /// A note that shows the given icon instead of the one for its message type.
    /// </summary>
    public void AddEntry(string msg, Sprite sprite, float duration = 15)
    {
        int lastNote = noteGroup.childCount - 1;
        SettlerNote note = noteGroup.GetChild(lastNote).GetComponent<SettlerNote>();
        // Display sets the message type's icon first, and the line after replaces it with the
        // given sprite.
        note.Display(msg, Chat.MessageType.Default, duration);
        note.icon.sprite = sprite;
    }
}
