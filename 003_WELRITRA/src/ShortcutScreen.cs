/*
 * Builds a localized list of shortcut keys each time the panel is enabled. Each menu label is
 * paired with its bound key from SaveLoad.shortcutKeys and a suffix from the menu buttons'
 * CheckIfActive for that menu's index. Without a UIManager instance the text is cleared, so the
 * panel shows nothing.
 */
using UnityEngine;
using TMPro;

public class ShortcutScreen : MonoBehaviour
{
    public TMP_Text text;

    private void OnEnable()
    {
        if (UIManager.instance == null)
        {
            text.text = "";
            return;
        }
        // The indices do not follow line order: Ascension uses 8 and Fishing uses 5, while
        // Summoning Level Up passes 0 like Equipment. The text is built only on enable, so
        // rebinding a key while the panel is open shows up only after it is re-enabled.
        text.text =
            $"<size=120%>{LoadGeneralStrings.GetKey("Shortcut Keys")}</size>\n\n" +
            $"{LoadGeneralStrings.GetKey("Equipment")}: <color=yellow>{SaveLoad.shortcutKeys.equipmentKey}</color>{UIManager.instance.menuButtons.CheckIfActive(0)}\n" +
            $"{LoadGeneralStrings.GetKey("Ascension")}: <color=yellow>{SaveLoad.shortcutKeys.ascensionKey}</color>{UIManager.instance.menuButtons.CheckIfActive(8)}\n" +
            $"{LoadGeneralStrings.GetKey("Skills")}: <color=yellow>{SaveLoad.shortcutKeys.skillsKey}</color>{UIManager.instance.menuButtons.CheckIfActive(1)}\n" +
            $"{LoadGeneralStrings.GetKey("Passives")}: <color=yellow>{SaveLoad.shortcutKeys.passivesKey}</color>{UIManager.instance.menuButtons.CheckIfActive(2)}\n" +
            $"{LoadGeneralStrings.GetKey("Companions")}: <color=yellow>{SaveLoad.shortcutKeys.companionKey}</color>{UIManager.instance.menuButtons.CheckIfActive(3)}\n" +
            $"{LoadGeneralStrings.GetKey("Boss Dungeon")}: <color=yellow>{SaveLoad.shortcutKeys.bossDungeonKey}</color>{UIManager.instance.menuButtons.CheckIfActive(4)}\n" +
            $"{LoadAchievementStrings.GetKey("Achievements")}: <color=yellow>{SaveLoad.shortcutKeys.milestoneKey}</color>{UIManager.instance.menuButtons.CheckIfActive(6)}\n" +
            $"{LoadGeneralStrings.GetKey("Potions")}: <color=yellow>{SaveLoad.shortcutKeys.potionKey}</color>{UIManager.instance.menuButtons.CheckIfActive(7)}\n" +
            $"{LoadGeneralStrings.GetKey("Fishing")}: <color=yellow>{SaveLoad.shortcutKeys.fishingKey}</color>{UIManager.instance.menuButtons.CheckIfActive(5)}\n"+
            $"{LoadGeneralStrings.GetKey("Summoning Level Up")}: <color=yellow>{SaveLoad.shortcutKeys.summoningUiKey}</color>{UIManager.instance.menuButtons.CheckIfActive(0)}\n" +
            $"{LoadGeneralStrings.GetKey("Home")}: <color=yellow>{SaveLoad.shortcutKeys.homeKey}</color>{UIManager.instance.menuButtons.CheckIfActive(9)}";
    }
}
