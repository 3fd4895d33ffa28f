/*
 * Hosts the full version popup and stores itself as a static instance in Awake; an editor
 * context-menu command opens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullVersionPopupContainer : UIContainer<FullVersionPopup>
{
    public static FullVersionPopupContainer instance;

    private void Awake()
    {
        instance = this;
    }

    [ContextMenu("Pretend to open")]
    void PretendToOpen()
    {
        instance.Open();
    }
}
