/*
 * Shows a tooltip with per-level percentages while the pointer is over the TextMeshPro link whose
 * ID is "BeeTooltip". Pointer enter and exit toggle pointerInside. While the pointer is inside,
 * Update looks up the link under the mouse each frame. lastHoveredLinkIndex stops the same link
 * from being re-entered every frame and tells when the tooltip should hide.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TMP_Text), typeof(PopupScript))]
public class BeeTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI textMeshPro;
    public PopupScript popupScript;
    bool pointerInside = false;


    private int lastHoveredLinkIndex = -1;
    UnityEngine.Camera uiCamera;

    void Reset()
    {
        textMeshPro = GetComponent<TextMeshProUGUI>();
        popupScript = GetComponent<PopupScript>();
    }


    void Awake()
    {
        // The PopupScript starts disabled; showing and hiding go through this script's ShowTooltip
        // and HideTooltip calls.
        popupScript.enabled = false;
    }

    void Update()
    {
        if (!pointerInside || textMeshPro == null) return;

        int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, Input.mousePosition, uiCamera);

        if (linkIndex != -1 && linkIndex != lastHoveredLinkIndex)
        {
            EnterLink(linkIndex);
        }
        else if (linkIndex == -1 && lastHoveredLinkIndex != -1)
        {
            popupScript.HideTooltip();
            lastHoveredLinkIndex = -1;
        }
    }

    void EnterLink(int currentLinkIndex)
    {
        lastHoveredLinkIndex = currentLinkIndex;

        TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[currentLinkIndex];
        // Links with other IDs are recorded as hovered but show nothing.
        if (linkInfo.GetLinkID() == "BeeTooltip")
        {
            string level = LoadGeneralStrings.GetKey("Level");
            popupScript.body = $"{level} 1~50: <color=yellow>-5%</color>\n{level} 51~500: <color=yellow>-3%</color>\n{level} 501+: <color=yellow>-1%</color>";
            popupScript.ShowTooltip();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pointerInside = true;

        // This first check uses the event's pressEventCamera, while later frames in Update use
        // uiCamera.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, eventData.position, eventData.pressEventCamera);
        if (linkIndex != -1)
        {
            EnterLink(linkIndex);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        pointerInside = false;
        if (lastHoveredLinkIndex != -1)
        {
            popupScript.body = "";
            popupScript.HideTooltip();
            lastHoveredLinkIndex = -1;
        }
    }
}
