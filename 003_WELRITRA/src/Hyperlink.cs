/*
 * Opens the clicked link of a TextMeshPro text. The pointer is hit-tested against the text's link
 * tags, and the ID of the link that was hit goes to Application.OpenURL.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Hyperlink : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text text;

    void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // -1 means the click hit no link; the null camera suits an overlay canvas.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, eventData.position, null);

        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = text.textInfo.linkInfo[linkIndex];
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }
}
