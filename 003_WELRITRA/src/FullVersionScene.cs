/*
 * A scene controller that marks the quit popup as shown for this playthrough and sends all three
 * of its buttons back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullVersionScene : MonoBehaviour
{
    public Button wishlistBtn, alreadyWishlistedBtn, noBtn;

    void Start()
    {
        OnQuitShowPopup.hasShownInThisPlaythrough = true;

        wishlistBtn.onClick.AddListener(this.GoToMenu);
        alreadyWishlistedBtn.onClick.AddListener(this.GoToMenu);
        noBtn.onClick.AddListener(this.GoToMenu);
    }

    void GoToMenu()
    {
        CanvasGlobal.instance.TransitionToMainMenu();
    }
}
