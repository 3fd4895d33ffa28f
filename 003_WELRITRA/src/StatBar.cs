/*
 * Shows one character stat as a bar with an icon and a tooltip. Initialize picks the stat's item
 * data. updateBar then reads the matching value from a Character, toggles the flashing image and
 * sets the tooltip title and body. ClickedConsumeButton opens the panel for eating, drinking or
 * healing, and for Happiness it only shows a message.
 */
using UnityEngine;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;
using Player = PlayerScript;

public class StatBar : MonoBehaviour
{
    public ItemType itemType;
    public ItemData data;

    public Image icon;
    public BarScript bar;
    Button consumeButton;

    public PopupScript popupScript;

    public void Initialize(ItemType itemType)
    {
        // The stat is stored as an ItemType, and its name, icon and description come from the
        // inventory's item data.
        data = Inventory.instance.getItemData(itemType);

        this.itemType = itemType;

        icon.sprite = data.icon;

        // The tooltip body is only set when a description exists; otherwise the authored text
        // stays.
        if (!data.descriptionStringReference.IsEmpty)
        {
            popupScript.body = data.displayDesc;
        }
    }

    public void updateBar(Character character)
    {
        float value = 0f;
        // 100 is the default maximum; only Electricity replaces it.
        float maxValue = 100f;

        switch (itemType)
        {
            case ItemType.Hunger:
                value = character.hunger;
                bar.flashingImg.gameObject.SetActive(character.isGainingHunger || character.isEating);
                break;

            case ItemType.Thirst:
                value = character.thirst;
                bar.flashingImg.gameObject.SetActive(character.isGainingThirst || character.isDrinking);
                break;

            case ItemType.Happiness:
                value = character.happiness;
                bar.flashingImg.gameObject.SetActive(character.isGainingHappiness);
                break;

            case ItemType.Electricity:
                // Electricity leaves the flashing image as it was.
                value = character.electricity;
                maxValue = ResearchManager.BotLifetime;
                break;

            case ItemType.Health:
                value = character.health;
                bar.flashingImg.gameObject.SetActive(character.isGainingHealth);
                break;

            case ItemType.Rest:
                value = character.rest;
                bar.flashingImg.gameObject.SetActive(character.isResting);
                break;
        }

        string title = data.displayName;

        if (itemType == ItemType.Health)
        {
            // Health is floored and the other stats are rounded, so 99.6 shows as 99 for health
            // but 100 for hunger.
            title = $"{title} ({Mathf.FloorToInt(value)})";
        }
        else
        {
            title = $"{title} ({Mathf.RoundToInt(value)})";
        }
        popupScript.title = title;

        if (itemType == ItemType.Hunger)
        {
            // Seagulls and kiwis get their own hunger text, other birds get a shared one, and
            // other non-humans get an empty body. Humans keep whatever body was set before.
            if (character.characterType == CharacterType.Seagull || character.characterType == CharacterType.Kiwi)
            {
                popupScript.body = LoadMessageStrings.GetKey("SeagullHungerBarTooltip");
            }
            else if (character.isBird)
            {
                popupScript.body = LoadMessageStrings.GetKey("ParrotKewiHungerBarTooltip");
            }
            else if (!character.isHuman)
            {
                popupScript.body = "";
            }
        }

        if (itemType == ItemType.Happiness)
        {
            if (character.characterType == CharacterType.Kewi)
            {
                // The trait name is wrapped in a yellow colour tag and inserted into the localized
                // pattern through Smart.Format.
                SmartData smartData = new SmartData();
                smartData.traitName = $"<color=yellow>{LoadTraitStrings.GetTraitName(TraitType.nervous_boy)}</color>";

                var formatString = LoadMessageStrings.GetKey("KewiHappinessBarTooltip");
                var text = Smart.Format(formatString, smartData);
                popupScript.body = text;
            }
        }

        // Values are widened to double for the bar.
        bar.setValues((double)value, (double)maxValue);
    }

    private class SmartData2
    {
        public string researchName;
        public string buildingName;
    }

    public void ClickedConsumeButton()
    {
        Player player = Toolbox.instance.player;
        Character character = player.character;

        // Electricity and Rest fall through every branch, so clicking them does nothing.
        if (itemType == ItemType.Hunger)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.EatPanel);
        }
        else if (itemType == ItemType.Thirst)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.DrinkPanel);
        }
        else if (itemType == ItemType.Happiness)
        {
            MessageScript.instance.displayMessageDirectly($"Nothing to indulge in. Discover your likes and interests first.");
        }
        else if (itemType == ItemType.Health)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.HealPanel);
        }
    }
}
