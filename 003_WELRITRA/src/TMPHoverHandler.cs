using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Attach to your TMP_Text GameObject.
/// Requires PopupScript, through which the tooltip is shown/hidden.
/// </summary>
[RequireComponent(typeof(TMP_Text))]
[RequireComponent(typeof(PopupScript))]
public class TMPHoverHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI textMeshPro;
    public PopupScript popupScript;

    // Track if the mouse is inside the TMP_Text
    private bool pointerInside = false;
    /// <summary>
    /// -1 means no link is hovered, so the tooltip is hidden.
    /// </summary>
    private int lastHoveredLinkIndex = -1;

    // Reference to the camera used by your Canvas (for ScreenSpaceOverlay, null is fine)
    private Camera uiCamera = null;

    private void Reset()
    {
        textMeshPro = GetComponent<TextMeshProUGUI>();
        popupScript = GetComponent<PopupScript>();
    }
    private void Awake()
    {
        // Starts disabled; it is only driven through Show and Hide calls.
        popupScript.enabled = false;
    }

    /// <summary>
    /// Polls every frame while the pointer is inside, because pointer enter and exit fire only at
    /// the text's edges and not between links.
    /// </summary>
    private void Update()
    {
        // If the pointer is inside the TMP text, ensure we detect link hovering
        if (pointerInside && textMeshPro != null)
        {
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(
                textMeshPro, Input.mousePosition, uiCamera
            );

            // If we are hovering a link, and it's different from last time, trigger
            if (linkIndex != -1 && linkIndex != lastHoveredLinkIndex)
            {
                EnterLink(linkIndex);
            }
            // If no link found, but we previously were on a link => exit
            else if (linkIndex == -1 && lastHoveredLinkIndex != -1)
            {
                popupScript.HideTooltip();
                lastHoveredLinkIndex = -1;
            }
        }
    }

    private void EnterLink(int currentLinkIndex)
    {
        lastHoveredLinkIndex = currentLinkIndex;
        var linkInfo = textMeshPro.textInfo.linkInfo[currentLinkIndex];
        // The link ID is used as a string key, not as a URL.
        popupScript.body = LoadGeneralStrings.GetKey(linkInfo.GetLinkID());
        popupScript.ShowTooltip();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerInside = true;
        int currentLinkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, eventData.position, eventData.pressEventCamera);

        if (currentLinkIndex != -1)
        {
            EnterLink(currentLinkIndex);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        pointerInside = false;

        // Mouse left the text area => consider no link is hovered
        if (lastHoveredLinkIndex != -1)
        {
            // Clears the body so a stale text is not shown next time.
            popupScript.body = "";
            popupScript.HideTooltip();
            lastHoveredLinkIndex = -1;
        }
    }
}
