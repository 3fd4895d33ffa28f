/*
 * A text bubble on a MonoBehaviour rather than a CharacterBase works like Speaker's. speak shows a
 * message for SpeakManager's default duration or a custom one, ignores a repeat of the text
 * already showing, and restarts the hide coroutine for new text. speak needs
 * PersonSpawner.instance and SpeakManager.instance to exist.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpeakerSimple : MonoBehaviour
{
    public ChatBubble chatBubble;
    public Image speechBubble;
    public TextMeshProUGUI speechText;
    public TextMeshProUGUI resourceBubbleText;
    public Image resourceBubble;
    public Image resourceIcon;
    private IEnumerator hideSB;
    private string previousMessage;
    private float speechDuration;

    /// <summary>
    /// Reset wires only the chat bubble, speech bubble and text; the resource fields are set by
    /// hand.
    /// </summary>
    private void Reset()
    {
        chatBubble = GetComponentInChildren<ChatBubble>(true);
        speechBubble = chatBubble.transform.parent.Find("SpeechBubble").GetComponent<Image>();
        speechText = speechBubble.GetComponentInChildren<TextMeshProUGUI>(true);
    }

    public void speak(string msg, float customSpeechDuration = -1.0f)
    {
        if (PersonSpawner.instance.allowTalking == false)
        {
            return;
        }

        // previousMessage starts null, so the first message is never treated as a repeat.
        if (speechBubble.gameObject.activeSelf && previousMessage == msg)
        {
            return;
        }

        speechDuration = SpeakManager.instance.speechDuration;
        // -1 means use the manager's default duration; any other value, including 0, replaces it.
        if (customSpeechDuration != -1.0f)
        {
            speechDuration = customSpeechDuration;
        }

        previousMessage = speechText.text = msg;
        speechBubble.color = Color.white;
        // The pending hide is stopped so the earlier timer cannot hide the new message early.
        if (speechBubble.gameObject.activeSelf)
        {
            StopCoroutine(hideSB);
        }
        hideSB = hideSpeechBubbleCR();
        StartCoroutine(hideSB);
        speechBubble.gameObject.SetActive(true);
    }

    private IEnumerator hideSpeechBubbleCR()
    {
        yield return new WaitForSeconds(speechDuration);
        speechText.transform.parent.gameObject.SetActive(false);
    }
}
