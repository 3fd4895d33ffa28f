/*
 * Runs one row of the pearl shop, bound to a stat by the index parsed from its GameObject name in
 * the same slot order as PearlBonuses. Two buttons raise the normal or shiny pearl level in
 * Game.current. Each level is priced at 10 × 2^level of its pearl type and capped at 50, with
 * tighter caps in the demo. After a purchase the bonuses are recalculated and the row's text,
 * popups and button sprites are rebuilt; inventory changes also trigger that rebuild.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PearlRow : MonoBehaviour
{
    public const int Gold = 0;
    public const int Health = 1;
    public const int Damage = 2;
    public const int HP_Regen = 3;
    public const int Dark_Matter = 4;
    
    public TMP_Text text;
    public Button normalBuyBtn;
    public Button shinyBuyBtn;
    public PopupScript normalPopupScript;
    public PopupScript shinyPopupScript;

    int index;
    /// <summary>
    /// Both costs are refreshed only by UpdateUI.
    /// </summary>
    int pearlCost;
    int shinyPearlCost;
    private int maxLevel = 50;

    int pearlLevel => Game.current.pearlLevels[index];
    int shinyPearlLevel => Game.current.shinyPearlLevels[index];
    bool isNormalMaxed => pearlLevel >= maxLevel;
    bool isShinyMaxed => shinyPearlLevel >= maxLevel;

    BonusType bonusType;

    void Start()
    {
        // The index must be set before UpdateUI runs, because every level lookup uses it.
        index = Toolbox.GetIndex(name);
        switch (index)
        {
            case 0: bonusType = BonusType.Gold; break;
            case 1: bonusType = BonusType.Health; break;
            case 2: bonusType = BonusType.Damage; break;
            case 3: bonusType = BonusType.HP_Regen; break;
            case 4: bonusType = BonusType.Dark_Matter; break;
        }
        normalBuyBtn.onClick.AddListener(SpendPearl);
        shinyBuyBtn.onClick.AddListener(SpendShinyPearl);
        // Keeps affordability colors and sprites current when pearls are gained or spent
        // elsewhere.
        Inventory.instance.onInventoryChanged += UpdateUI;
        UpdateUI();
        shinyPopupScript.body3 = LoadMessageStrings.GetKey("This upgrade is permanent and persists through ascensions.");
    }

    void SpendPearl()
    {
        if (isNormalMaxed)
        {
            MessageScript.instance.displayMessageDirectly(LoadGeneralStrings.GetKey("Maxed"), 2);
            return;
        }

        // Demo saves stop normal pearls at level 5 and open the feature-restriction popup instead.
        if (pearlLevel >= 5 && Main.instance.gameData.isDemo)
        {
            PopupBox.instance.OpenPopup(PopupBox.Popup.FeatureRestriction, null, null, null, BtnOptions.PullDefaultValuesSheetTable);
            return;
        }
        
        // The level rises only when CheckIfEnoughItems returns true; otherwise the click does
        // nothing.
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Pearl, pearlCost))
        {
            Game.current.pearlLevels[index]++;
            Game.current.pearlUpgradesLifetime++;
            AudioPlayer.PlaySound(AudioPlayer.BuyClick);
            
            JustBoughtUpgrade();
            // Achievement progress is updated only for normal pearl purchases.
            GrantAchievements.UpdateAchievementsProgressAndGrantIfFulfilled();
        }
    }

    void SpendShinyPearl()
    {
        if (isShinyMaxed)
        {
            MessageScript.instance.displayMessageDirectly(LoadGeneralStrings.GetKey("Maxed"), 2);
            return;
        }

        // Demo saves stop shiny pearls at level 3.
        if (shinyPearlLevel >= 3 && Main.instance.gameData.isDemo)
        {
            PopupBox.instance.OpenPopup(PopupBox.Popup.FeatureRestriction, null, null, null, BtnOptions.PullDefaultValuesSheetTable);
            return;
        }
        
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Shiny_Pearl, shinyPearlCost))
        {
            Game.current.shinyPearlLevels[index]++;
            Game.current.shinyPearlUpgradesLifetime++;
            AudioPlayer.PlaySound(AudioPlayer.ShinyUpgradeClick);
            
            JustBoughtUpgrade();
        }
    }

    void JustBoughtUpgrade()
    {
        // Bonuses are recalculated before UpdateUI so that the row text shows the new multiplier.
        Toolbox.instance.pearlBonuses.RecalculateBonuses();
        UpdateUI();
        UIManager.instance.fishingUIContainer.popup.UpdateSellAllPrice();
    }

    public void ManualUpdate()
    {
    }

    void UpdateUI()
    {
        // The cost doubles per level: level 0 costs 10 and level 3 costs 80.
        pearlCost = Mathf.RoundToInt(Mathf.Pow(2, pearlLevel) * 10);
        shinyPearlCost = Mathf.RoundToInt(Mathf.Pow(2, shinyPearlLevel) * 10);
        float multiplier = 1;
        switch (bonusType)
        {
            case BonusType.Gold:
                multiplier = PearlBonuses.GoldMult;
                break;
            case BonusType.Health:
                multiplier = PearlBonuses.HpMult;
                break;
            case BonusType.Damage:
                multiplier = PearlBonuses.DmgMult;
                break;
            case BonusType.HP_Regen:
                multiplier = PearlBonuses.HpRegenMult;
                break;
            case BonusType.Dark_Matter:
                multiplier = PearlBonuses.DarkMatterMult;
                break;
        }
        // A multiplier of 2.3 shows as x2.30.
        text.text = string.Format("<sprite name={0}> x{1:F2}", bonusType, multiplier);

        // Underscores become spaces for the string-key lookup, so HP_Regen looks up "HP Regen";
        // Health and Dark_Matter use their own names instead.
        string nameKey = bonusType.ToString();
        nameKey = nameKey.Replace("_", " ");
        switch (bonusType)
        {
            case BonusType.Health:
                nameKey = LoadGeneralStrings.GetKey("Max HP");
                break;
            case BonusType.Dark_Matter:
                nameKey = Item.GetName(ItemType.Dark_Matter);
                break;
            default:
                nameKey = LoadGeneralStrings.GetKey(nameKey);
                break;
        }
        // These literal percents match the PearlBonuses constants and must be changed along with
        // them.
        if (bonusType == BonusType.Dark_Matter)
        {
            normalPopupScript.title = $"{nameKey} +{5}%";
            shinyPopupScript.title = $"{nameKey} +{50}%";
        }
        else
        {
            normalPopupScript.title = $"{nameKey} +{10}%";
            shinyPopupScript.title = $"{nameKey} +{100}%";
        }
        
        // Compares the inventory count with the cost, and the result drives both the text color
        // and the button sprite.
        bool normalInventoryEnough = Inventory.instance.getItemCount(ItemType.Pearl) >= pearlCost;
        bool shinyInventoryEnough = Inventory.instance.getItemCount(ItemType.Shiny_Pearl) >= shinyPearlCost;
        
        string normalColor = normalInventoryEnough ? "green" : "#ffaa00";
        string shinyColor = shinyInventoryEnough ? "green" : "#ffaa00";
        normalPopupScript.body2 = LoadGeneralStrings.GetKey("Cost:") + "\n" +
                                  Item.GetSprite(ItemType.Pearl) +
                                  $" <color={normalColor}>" +
                                  Game.ConvertToString(Inventory.instance.getItemCount(ItemType.Pearl)) +
                                  " / " + Game.ConvertToString(pearlCost) + "</color>";
        shinyPopupScript.body2 = LoadGeneralStrings.GetKey("Cost:") + "\n" +
                                 Item.GetSprite(ItemType.Shiny_Pearl) +
                                 $" <color={shinyColor}>" +
                                 Game.ConvertToString(Inventory.instance.getItemCount(ItemType.Shiny_Pearl)) +
                                 " / " + Game.ConvertToString(shinyPearlCost) + "</color>";

        normalPopupScript.body = "Lv. " + pearlLevel + (isNormalMaxed ? " " + LoadGeneralStrings.GetKey("Maxed") : "");
        shinyPopupScript.body = "Lv. " + shinyPearlLevel + (isShinyMaxed ? " " + LoadGeneralStrings.GetKey("Maxed") : "");

        // A button shows as buyable only when it is affordable and below the level cap.
        normalBuyBtn.image.sprite = SpriteCache.GetBtnSprite(normalInventoryEnough && !isNormalMaxed);
        shinyBuyBtn.image.sprite = SpriteCache.GetBtnSprite(shinyInventoryEnough && !isShinyMaxed);
    }
}
