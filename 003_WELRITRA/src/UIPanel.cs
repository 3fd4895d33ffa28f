/*
 * Base popup whose Open and Close show or hide its object and then always raise onOpen or onClose.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Subclasses can clear these to keep the object active; the events still fire.
    /// </summary>
    protected bool allowSetActive = true;
    protected bool isClosable = true;
    
    public OnOpenPopup onOpen;
    public OnClosePopup onClose;
    
    public delegate void OnOpenPopup();
    public delegate void OnClosePopup();

    public virtual void Open()
    {
        if (allowSetActive)
        {
            gameObject.SetActive(true);
        }

        onOpen?.Invoke();
    }

    public virtual void Close()
    {        
        if (allowSetActive && isClosable)
        {
            gameObject.SetActive(false);
        }

        onClose?.Invoke();
    }
}
