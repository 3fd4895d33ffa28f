/*
 * Opens the TextMeshPro link under the cursor when this text is pressed. Start caches the text
 * component, and each press hit-tests the mouse position against the text's link tags and opens
 * the ID of the link that was hit.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TMP_Text))]
public class OpenURLTextMeshPro : MonoBehaviour, IPointerDownHandler
{
	private TMP_Text tmpText;

    void Start()
    {
        tmpText = GetComponent<TMP_Text>();
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		int linkIndex = TMP_TextUtilities.FindIntersectingLink(tmpText, Input.mousePosition, null);
		// -1 means the press missed every link, so nothing opens.
		if (linkIndex == -1) return;

		TMP_LinkInfo linkInfo = tmpText.textInfo.linkInfo[linkIndex];
        Application.OpenURL(linkInfo.GetLinkID());
	}
}
