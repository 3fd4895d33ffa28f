using UnityEngine;
using UnityEngine.UI;

public class OpenHomeShopButton : MonoBehaviour
{
    public Button button { get; private set; }
    public bool isStat;

    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(ClickedBtn);
    }

    private void ClickedBtn()
    {
        // If this shop is already open but in the other tab, switch the open shop to this one
        if (HomeUI.instance.homeShopUIContainer.isOpen && HomeUI.instance.homeShopUIContainer.popup.isStat != isStat)
        {
            HomeUI.instance.homeShopUIContainer.popup.Open(isStat);
        }
        else
        {
            // Normal toggle behavior
            HomeUI.instance.homeShopUIContainer.Toggle();
            // Open is called only when the toggle leaves the container open, so closing never
            // reopens it.
            if (HomeUI.instance.homeShopUIContainer.isOpen)
            {
                HomeUI.instance.homeShopUIContainer.popup.Open(isStat);
            }
        }
    }
}
