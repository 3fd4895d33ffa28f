using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(OpenURL))]
public class WishlistButton : MonoBehaviour {
    public bool deactivateIfWishlisted;

    void Start() {
        // This visibility check runs first, and the wishlisted check below can then hide the
        // button again.
        gameObject.SetActive(!Main.instance.gameData.isSteam || Main.instance.gameData.isDemo);

        GetComponent<OpenURL>().url = "steam://store/YOUR_STEAM_APP_ID";
        GetComponent<Button>().onClick.AddListener(WishlistGame);

        if (SaveLoad.settings.hasWishlisted && deactivateIfWishlisted) {
            gameObject.SetActive(false);
        }
    }

    void WishlistGame() {
        SaveLoad.settings.hasWishlisted = true;
        SaveLoad.saveSettings();
    }
}
