/*
 * Highlights a stat row on hover by showing whiteRect, but only when the row's popup has a title
 * or body, and always hides it when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class StatNameText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text nameText;
    public TMP_Text valueText;
    public PopupScript popupScript;
    public Image whiteRect;
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (popupScript.title != "" || popupScript.body != "")
        {
            whiteRect.gameObject.SetActive(true);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        whiteRect.gameObject.SetActive(false);
    }
}
