/*
 * Drives the HUD's character button. A click toggles the character tab, and each frame the hunger,
 * thirst and health bars and their popups are updated from the player's character. Localized item
 * names and descriptions are cached in Start and refreshed on every locale change. The handler is
 * subscribed in Start and removed in OnDestroy. Update joins the cached name with the current
 * value for each popup title.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class CharacterMenuButton : MonoBehaviour
{
    public BarScript playerHungerBar;
    public BarScript playerThirstBar;
    public BarScript playerHealthBar;

    public GameObject hungerGlow;
    public GameObject thirstGlow;

    public PopupScript hungerBarPopup;
    public PopupScript thirstBarPopup;
    public PopupScript healthBarPopup;

    PlayerScript player;

    ItemData hungerData;
    ItemData thirstData;
    ItemData healthData;

    string hungerStr = "";
    string thirstStr = "";
    string healthStr = "";

    // Start is called before the first frame update
    void Start()
    {
        player = Toolbox.instance.player;

        GetComponent<Button>().onClick.AddListener(() => {
            Toolbox.instance.menuPanelContainer.toggleCharacterTab();
        });

        hungerGlow.transform.position = playerHungerBar.transform.position;
        thirstGlow.transform.position = playerThirstBar.transform.position;

        // The item data must be loaded here, before the first OnSelectedLocaleChanged call reads
        // it.
        hungerData = Inventory.instance.getItemData(ItemType.Hunger);
        thirstData = Inventory.instance.getItemData(ItemType.Thirst);
        healthData = Inventory.instance.getItemData(ItemType.Health);
        LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
        // Called once right away so the strings match the current locale before any change event
        // fires.
        OnSelectedLocaleChanged(LocalizationSettings.SelectedLocale);
    }

    void OnSelectedLocaleChanged(Locale locale)
    {
        hungerBarPopup.body = hungerData.displayDesc;
        thirstBarPopup.body = thirstData.displayDesc;
        healthBarPopup.body = healthData.displayDesc;

        hungerStr = hungerData.displayName;
        thirstStr = thirstData.displayName;
        healthStr = healthData.displayName;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed component.
        LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
    }

    // Update is called once per frame
    void Update()
    {
        // Glows show when a value is below 20 on the 0–100 scale.
        hungerGlow.SetActive(player.character.hunger < 20);
        thirstGlow.SetActive(player.character.thirst < 20);

        playerHungerBar.setValues(player.character.hunger, 100);
        playerThirstBar.setValues(player.character.thirst, 100);

        // "F0" rounds to a whole number; for example, hunger 37.6 shows as "(38)" after the
        // localized name.
        hungerBarPopup.title = hungerStr + " (" + player.character.hunger.ToString("F0") + ")";
        thirstBarPopup.title = thirstStr + " (" + player.character.thirst.ToString("F0") + ")";

        // The health bar and its popup title are shown and updated only while the character is
        // injured.
        if (player.character.isInjured)
        {
            playerHealthBar.setValues(player.character.health, 100);
            healthBarPopup.title = healthStr + " (" + player.character.health.ToString("F0") + ")";
            playerHealthBar.gameObject.SetActive(true);
        }
        else
        {
            playerHealthBar.gameObject.SetActive(false);
        }
    }
}
