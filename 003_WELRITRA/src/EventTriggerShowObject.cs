/*
 * Shows every listed object while the pointer is over this UI element and hides them when it
 * leaves; Reset lists the first child, so it needs at least one child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerShowObject : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject[] objs;
    public void OnPointerEnter(PointerEventData eventData)
    {
        foreach (var obj in objs)
        {
            obj.SetActive(true);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        foreach (var obj in objs)
        {
            obj.SetActive(false);
        }
    }

    private void Reset()
    {
        objs = new GameObject[] { transform.GetChild(0).gameObject };
    }
}
