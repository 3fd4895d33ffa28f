/*
 * An inspector button multiplies the size of each direct child's RectTransform by scaleFactor. It
 * does the same to the font size of every TextMeshProUGUI in the hierarchy. For example, 1/3 turns
 * a 300×90 child into 100×30. Presses compound.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;

public class ScaleChildrenUI : MonoBehaviour
{
    public float scaleFactor = 1f / 3f;
    [Button]
    void Resize()
    {
        foreach (Transform child in transform)
        {
            RectTransform rt = child.GetComponent<RectTransform>();
            if (rt)
            {
                rt.sizeDelta *= scaleFactor;
            }
        }
        foreach (var v in GetComponentsInChildren<TextMeshProUGUI>())
        {
            v.fontSize *= scaleFactor;
        }
        
    }
}
