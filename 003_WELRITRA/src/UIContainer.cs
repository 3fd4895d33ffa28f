/*
 * Lazily instantiates a UIPanel prefab as a child and opens or closes it. A dimming background
 * button is shown and hidden through the panel's onOpen and onClose events. Open and Close route
 * through Toggle, and then raise the panel event themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIContainer<T> : MonoBehaviour where T:UIPanel
{
    public T popup;
    public T prefab;
    public Button blackTransBg;

    /// <summary>
    /// Before the first Toggle, popup is null, so isOpen is false.
    /// </summary>
    public virtual bool isOpen { get { return popup != null && popup.gameObject.activeSelf; } }
    public virtual bool canBeClosedByClickingOnBlackTransBg { get { return true; } }

    void Reset()
    {
        blackTransBg = GetComponent<Button>();
    }

    /// <summary>
    /// The first call creates the panel and subscribes its handlers. Because creation happens once,
    /// the handlers are never added twice.
    /// </summary>
    public void Toggle()
    {
        if (popup == null)
        {
            popup = Instantiate(prefab, transform);
            if (blackTransBg != null)
            {
                popup.onOpen += () => { SetBlackTransBgActive(true); };
                popup.onClose += () => { SetBlackTransBgActive(false); };

                if (canBeClosedByClickingOnBlackTransBg)
                {
                    // A click on the background calls Close, which hides the panel through Toggle.
                    blackTransBg.onClick.AddListener(Close);
                }
            }
            popup.Open();
        }
        else
        {
            if (isOpen)
            {
                popup.Close();
            }
            else
            {
                popup.Open();
            }
        }
    }

    public void SetBlackTransBgActive(bool isActive)
    {
        if (blackTransBg != null)
        {
            blackTransBg.gameObject.SetActive(isActive);
        }
    }

    public void Open()
    {
        if (!isOpen)
        {
            Toggle();
        }

        // Runs even when the panel was already open. When it was closed, UIPanel.Open has already
        // raised onOpen once.
        popup.onOpen?.Invoke();
    }

    public void Close()
    {
        if (isOpen)
        {
            Toggle();
        }

        // Skipped if Close is called before any popup has been created.
        if (popup != null)
        {
            popup.onClose?.Invoke();
        }
    }
}
