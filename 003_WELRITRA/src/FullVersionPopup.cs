/*
 * A popup whose three buttons all close it; opening it marks the quit popup as already shown for
 * this playthrough.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FullVersionPopup : UIPanel
{

    public Button wishlistBtn;
    public Button btn1, btn2;

    void Start()
    {
        wishlistBtn.onClick.AddListener(this.Close);
        btn1.onClick.AddListener(this.Close);
        btn2.onClick.AddListener(this.Close);

        onOpen += () => 
        {
            OnQuitShowPopup.hasShownInThisPlaythrough = true;
        };
    }
}
