/*
 * Mirrors the second menu button's visibility onto btn each frame until the furthest distance
 * reaches 151 or an ascension has happened, then destroys btn and disables itself.
 */
using UnityEngine;

public class TeaserMenuButton : MonoBehaviour
{
    public MenuButtons menuButtons;
    public GameObject btn;

    private void Update()
    {
        if (btn)
        {
            btn.SetActive(menuButtons.menuBtns[1].gameObject.activeSelf);
        }

        int requiredDistance = 151;
        if (Game.current.furthestDistance >= requiredDistance || Game.current.ascensions > 0)
        {
            enabled = false;
            Destroy(btn.gameObject);
        }
    }
}
