/*
 * Drives one row of the home shop. The row is either a stat upgrade bought by level or an item
 * bought as a one-off amount, depending on the owning HomeShopUI's isStat. Initialize builds a
 * HomeUpgrade for the type and fills the title, body, cost, icons and blockers from it. Update
 * recolors the buy buttons each frame by affordability. ClickedBuy spends dreamsand or purplesand
 * and applies the level or item reward, then runs Initialize again through Reinitialize so the row
 * shows the new state. Initialize must run before Update or a click reads homeUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Components;

public class HomeShopPanel : BuyButton
{
    private HomeShopUI homeShopUi;
    public LocalizeStringEvent buyBtnText;
    public TMP_Text titleText;
    public TMP_Text bodyText, costText, costTextPurple, resourceText;
    public PopupScript popupScript;
    public Button buyBtn, buyBtnPurple;
    public Image bg, cornerIcon, icon;
    public GameObject blocker, blockerFullVersion;
    public Sprite[] upgradeSprites, itemSprites;
    /// <summary>
    /// Copied from homeUpgrade at Initialize; isMaxed compares level against it, so a maxed row
    /// hides the next-level preview and refuses purchases.
    /// </summary>
    private int maxLevel;
    private bool isStat;
    private HomeUpgradeType homeUpgradeType;
    private HomeUpgrade homeUpgrade;
    /// <summary>
    /// index picks the icon from upgradeSprites or itemSprites; level is the owned level as of the
    /// last Initialize.
    /// </summary>
    private int index, level;
    /// <summary>
    /// Set only in the item branch of Initialize and used by the fallback AddItem case in
    /// ClickedBuy; the stat branch declares its own local with the same name.
    /// </summary>
    private ItemType itemType;
    public Image ascensionTooltip;

    /// <summary>
    /// Cost of the next purchase in dreamsand, read from homeUpgrade, so it is only meaningful
    /// after Initialize.
    /// </summary>
    public double dreamsandCost
    {
        get { return homeUpgrade.dreamsandCost; }
    }

    public double purplesandCost
    {
        get { return homeUpgrade.purplesandCost; }
    }

    /// <summary>
    /// Repeats Initialize with the stored type and owner, rebuilding homeUpgrade after a purchase.
    /// </summary>
    void Reinitialize()
    {
        this.Initialize(homeUpgradeType, homeShopUi);
    }

    void Awake()
    {
        // The main button pays with dreamsand and the optional purple one with purplesand; rows
        // without a purple button get only the first listener.
        buyBtn.onClick.AddListener(()=>{this.ClickedBuy(true);});
        if (buyBtnPurple != null) buyBtnPurple.onClick.AddListener(()=>{this.ClickedBuy(false);});
    }

    public void Initialize(HomeUpgradeType homeUpgradeType, HomeShopUI homeShopUi)
    {
        // load saved values
        this.homeUpgradeType = homeUpgradeType;
        this.homeShopUi = homeShopUi;
        // A fresh HomeUpgrade is built on each call, so level, max level, power and costs come
        // from the upgrade rather than values cached in this row.
        this.homeUpgrade = new(homeUpgradeType);
        level = homeUpgrade.level;
        maxLevel = homeUpgrade.maxLevel;
        // Cleared first. The item branch treats an empty title as the cue to fall back to the item
        // name, and stat rows end up holding only the level suffix.
        titleText.text = "";
        isStat = homeShopUi.isStat;
        // Stat types are used directly as indexes while item types start at 100, so an item type
        // with value 103 picks itemSprites[3]; HomeShopUI opens only types 0 to 8 or 100 to 106.
        index = (int)(isStat ? homeUpgradeType : homeUpgradeType - 100);
        icon.sprite = (isStat ? upgradeSprites : itemSprites)[index];
        this.ascensionTooltip.gameObject.SetActive(this.homeUpgrade.persistsThroughAscension);
        // Upgrades kept through ascension get a cyan tint and show the ascension tooltip.
        bg.color = homeUpgrade.persistsThroughAscension ? new Color(0.6f,1f,1f) : Color.white;

        if (isStat)
        {
            // load custom values
            string bodyStr = "";
            ItemType itemType = ItemType.None;
            switch (homeUpgradeType)
            {
                case HomeUpgradeType.DreamsandRate:
                    itemType = ItemType.Dreamsand;
                    // power is stored in hundredths, so a power of 150 gives 150/100f = 1.5 and
                    // shows as x1.5.
                    bodyStr = Item.GetName(itemType) + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.Gold:
                    itemType = ItemType.Gold;
                    bodyStr = Item.GetName(itemType) + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.Damage:
                    itemType = ItemType.Damage;
                    bodyStr = LoadGeneralStrings.GetKey("Damage") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.Health:
                    itemType = ItemType.Health;
                    bodyStr = LoadGeneralStrings.GetKey("Max HP") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.Mana:
                    itemType = ItemType.Mana;
                    bodyStr = " "+LoadGeneralStrings.GetKey("Max MP") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.HP_Regen:
                    itemType = ItemType.HP_Regen;
                    bodyStr = LoadGeneralStrings.GetKey("HP Regen") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.MP_Regen:
                    itemType = ItemType.MP_Regen;
                    bodyStr = LoadGeneralStrings.GetKey("MP Regen") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.Darkness:
                    itemType = ItemType.Darkness;
                    bodyStr = LoadGeneralStrings.GetKey("Darkness") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
                case HomeUpgradeType.ExperienceGain:
                    itemType = ItemType.Experience;
                    bodyStr = LoadGeneralStrings.GetKey("EXP") + " <color=green>x" + Game.ConvertToString(homeUpgrade.power/100f, true, false, -1) + "</color>";
                    break;
            }
            // Builds the same upgrade one level higher to preview its multiplier; with power 150
            // now and 175 next, the body reads x1.5, an arrow, then x1.75. The preview is dropped
            // once maxed.
            string newTxt = " <sprite name=Arrow> <color=green>x" + Game.ConvertToString(new HomeUpgrade(homeUpgradeType, level+1).power/100f, true, false, -1) + "</color>";
            bodyText.text = bodyStr + (isMaxed ? "" : newTxt);
            buyBtnText.StringReference = new("GeneralTable", "Lv Up");
            cornerIcon.enabled = false;
            // Types without a case leave itemType as None and the body text empty.
            resourceText.text = Item.GetSprite(itemType);
        }
        else
        {
            string bodyStr = "";
            string spriteStr = "";
            switch (homeUpgradeType)
            {
                case HomeUpgradeType.Skill_Point:
                    itemType = ItemType.Skill_Point;
                    break;
                case HomeUpgradeType.GoldItemType:
                    itemType = ItemType.Gold;
                    break;
                case HomeUpgradeType.EssenceItemType:
                    itemType = ItemType.Essence;
                    break;
                case HomeUpgradeType.Potion:
                    titleText.text = LoadGeneralStrings.GetKey("Potions");
                    itemType = ItemType.Potion;
                    break;
                case HomeUpgradeType.Experience_Item:
                    titleText.text = LoadGeneralStrings.GetKey("EXP");
                    itemType = ItemType.Experience;
                    break;
                case HomeUpgradeType.DarknessItemType:
                    itemType = ItemType.Darkness;
                    break;
                case HomeUpgradeType.Pearl:
                    titleText.text = Item.GetName(ItemType.Pearl)+"/"+ Item.GetName(ItemType.Shiny_Pearl);
                    itemType = ItemType.Pearl;
                    break;
            }
            cornerIcon.enabled = true;
            // Only Potion, Experience_Item and Pearl set their own title; every other item uses
            // its item name.
            if (titleText.text == "") {
                titleText.text = Item.GetName(itemType);
            }
            // spriteStr is never set in the switch, so it always comes from the item type.
            if (spriteStr == "") {
                spriteStr = Item.GetSprite(itemType);
            }

            // Gold- and experience-style upgrades show the double goldOrExpGain, Pearl shows both
            // pearl counts, and the rest show the integer power, e.g. +5 for power 5.
            if (homeUpgrade.usesDoubleVariableInsteadOfIntegerPower) {
                bodyStr = spriteStr + " +" + Game.ConvertToString(homeUpgrade.goldOrExpGain, true, false, -1);
            } else if (homeUpgrade.type == HomeUpgradeType.Pearl) {
                bodyStr = Item.GetSprite(ItemType.Pearl) + " +" + Game.ConvertToString(homeUpgrade.pearls, true, false, -1) + ", " + Item.GetSprite(ItemType.Shiny_Pearl) + " +" + Game.ConvertToString(homeUpgrade.shinyPearls, true, false, -1);
            } else {
                bodyStr = spriteStr + " +" + Game.ConvertToString(homeUpgrade.power, true, false, -1);
            }
            bodyText.text = bodyStr;
            buyBtnText.StringReference = new("GeneralTable", "Buy");
            resourceText.text = "";
            // The corner shows the inventory icon of the item bought; stat rows keep it disabled.
            this.cornerIcon.sprite = Inventory.instance.getItemData(itemType).icon;
        }

        // For stat rows the title is still empty here, so it reads e.g. Lv 3.
        if (isStat) titleText.text += "Lv " + level.ToString();

        // set cost text
        if (isMaxed)
        {
            costText.text = LoadGeneralStrings.GetKey("Maxed");
        }
        else
        {
            costText.text = Item.GetSprite(ItemType.Dreamsand) + " " + Game.ConvertToString(dreamsandCost, true, false, -1);
            if (costTextPurple != null) costTextPurple.text = Item.GetSprite(ItemType.Purplesand) + " " + Game.ConvertToString(purplesandCost, true, false, -1);
        }

        // Stat rows are covered until the save has home stat upgrades; item rows never show this
        // blocker.
        blocker.SetActive(!Main.instance.gameData.hasHomeStatUpgrades && isStat);
        // Both experience upgrades show the full-version blocker when the save lacks experience,
        // and the early return keeps it from being hidden again below.
        if (homeUpgradeType == HomeUpgradeType.Experience_Item || homeUpgradeType == HomeUpgradeType.ExperienceGain)
        {
            if (!Main.instance.gameData.hasExp)
            {
                blockerFullVersion.SetActive(true);
                return;
            }
        }

        blockerFullVersion.SetActive(false);
    }

    void Update()
    {
        // set buy button visuals based on cost
        bool canAfford = Game.current.dreamsand >= dreamsandCost || isMaxed;
        // A maxed row counts as affordable, so it shows the normal button sprite and white Maxed
        // text instead of red.
        this.buyBtn.image.sprite = SpriteCache.GetBtnSprite(canAfford);
        this.costText.color = canAfford ? Color.white : Color.red;

        if (this.buyBtnPurple != null) {
            // Same check for purplesand, done only on rows that have the second button.
            bool canAffordPurple = Game.current.purplesand >= purplesandCost || this.isMaxed;
            this.buyBtnPurple.image.sprite = SpriteCache.GetBtnSprite(canAffordPurple);
            this.costTextPurple.color = canAffordPurple ? Color.white : Color.red;
        }
    }

    private bool isMaxed
    {
        get { return level >= maxLevel; }
    }

    void ClickedBuy(bool isDreamsand)
    {
        // Maxed rows ignore clicks, so no currency is spent.
        if (this.isMaxed) return;
        // Only the clicked currency is checked; having enough of the other one does not count.
        bool canAfford = isDreamsand ? (Game.current.dreamsand >= dreamsandCost) : (Game.current.purplesand >= purplesandCost);

        if (canAfford)
        {
            if (isDreamsand) Game.current.dreamsand -= dreamsandCost; else Game.current.purplesand -= purplesandCost;

            if (isStat)
            {
                // Stat purchases store level+1 for this type in dreamShopLevels, replacing any
                // prior value.
                Game.current.dreamShopLevels[homeUpgradeType] = homeUpgrade.level+1;
                OnPurhcaseSuccessPlayParticleEffectsAndSound();
            }
            else
            {
                // amount is the integer power; gold and experience use the double goldOrExpGain
                // instead, and pearls use their own counts.
                int amount = homeUpgrade.power;
                if (homeUpgradeType == HomeUpgradeType.GoldItemType)
                {
                    Game.current.gold += homeUpgrade.goldOrExpGain;
                }
                else if (homeUpgradeType == HomeUpgradeType.EssenceItemType)
                {
                    Game.current.GainEssence(amount);
                }
                else if (homeUpgradeType == HomeUpgradeType.Potion)
                {
                    for (int i = 0; i < amount; i++)
                    {
                        // Each unit of power adds one random potion, so power 3 gives three
                        // potions.
                        PotionInventory.instance.AddItem(Potion.CreateRandom(0, true));
                    }
                }
                else if (homeUpgradeType == HomeUpgradeType.DarknessItemType)
                {
                    Game.current.darkness += amount;
                }
                else if (homeUpgradeType == HomeUpgradeType.Experience_Item)
                {
                    Game.current.exp += homeUpgrade.goldOrExpGain;
                }
                else if (homeUpgradeType == HomeUpgradeType.Pearl)
                {
                    Inventory.instance.AddItem(ItemType.Pearl, homeUpgrade.pearls, true);
                    Inventory.instance.AddItem(ItemType.Shiny_Pearl, homeUpgrade.shinyPearls, true);
                }
                else
                {
                    // Remaining types, such as Skill_Point, add power units of the item type
                    // stored at Initialize.
                    Inventory.instance.AddItem(this.itemType, homeUpgrade.power, true);
                }
                // The floating text repeats the body shown before Reinitialize, e.g. the sprite
                // and +5.
                ObjectPool.createText(this.bodyText.text).transform.SetAsLastSibling();
                OnPurhcaseSuccessPlayParticleEffectsAndSound();
            }
            
            // Runs after the reward so the row rebuilds its HomeUpgrade and refreshes level, cost
            // and maxed state.
            Reinitialize();
            // Slot 0 of the take-your-time panel shows the per-dreamsand duration supplied by
            // HomeUI, so buying this upgrade refreshes that slot.
            if (homeUpgradeType == HomeUpgradeType.DreamsandRate) Home.instance.homeUI.takeYourTimePanel.RefreshIfShowing(0);
        }
        else
        {
            // message
            if (isDreamsand) MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetSprite(ItemType.Dreamsand), 2f);
            else             MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetSprite(ItemType.Purplesand), 2f);
        }
    }
}
