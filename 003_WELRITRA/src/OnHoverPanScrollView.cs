using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; 

/// <summary>
/// Pans a scroll view's content at a set speed per second while the pointer is over this object.
/// </summary>
public class OnHoverPanScrollView : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    public ScrollRect scrollView;
    public float speedX, speedY;
    public bool isHovered;

    public void OnPointerEnter(PointerEventData pointerEventData) {
        isHovered = true;
    }

    void Update() {
        if (isHovered) {
            scrollView.content.transform.localPosition += new Vector3(speedX * Time.deltaTime, speedY * Time.deltaTime, 0);
        }
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        isHovered = false;
    }

    /// <summary>
    /// Clears the flag so panning cannot resume when the object is enabled again.
    /// </summary>
    void OnDisable() {
        isHovered = false;
    }
}
