using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// Attach this to a GameObject that has a TMP_Text component.
/// Replaces placeholders like <forums> and <discord> with clickable links.
/// Also opens the corresponding link when the user clicks it.
/// </summary>
public class TMP_HyperlinkInjector : MonoBehaviour, IPointerClickHandler
{
    public string forumUrl { get { return OpenURL.forumURL; } }
    public string discordUrl { get { return OpenURL.discordURL; } }

    public TMP_Text text;

    private void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    private void Start()
    {
        // Custom tags in the localized text become underlined cyan TMP links. Each opening tag
        // needs its closing tag, or the link and color stay open.
        string loreString = LoadGeneralStrings.GetKey("WELRITRA here! I hope you liked it");
        loreString = loreString
            .Replace("<forums>", "<color=#00ffff><u><link=\"" + forumUrl + "\">")
            .Replace("</forums>", "</link></u></color>")
            .Replace("<discord>", "<color=#00ffff><u><link=\"" + discordUrl + "\">")
            .Replace("</discord>", "</link></u></color>");
        text.text = loreString;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Check if we clicked on a link
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, eventData.position, null);
        if (linkIndex != -1)
        {
            // Retrieve link info
            TMP_LinkInfo linkInfo = text.textInfo.linkInfo[linkIndex];
            // Open that link in the browser
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }
}
