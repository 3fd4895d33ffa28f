/*
 * Groups the ColorButton children of one category. Awake collects and initializes them, and Select
 * highlights the buttons that match by reference or by index, clearing the rest.
 */
using UnityEngine;

public class ColorButtons : MonoBehaviour
{
    [HideInInspector]
    public ColorButton[] colorBtns;

    private void Awake()
    {
        colorBtns = GetComponentsInChildren<ColorButton>();
        foreach (var cb in colorBtns) cb.Initialize(this);
    }

    public void Select(ColorButton selectedCb)
    {
        foreach (var cb in colorBtns) cb.SetHighlightActive(cb == selectedCb);
    }

    /// <summary>
    /// An index that no button has clears every highlight.
    /// </summary>
    public void Select(int index)
    {
        foreach (var cb in colorBtns) cb.SetHighlightActive(cb.index == index);
    }
}
