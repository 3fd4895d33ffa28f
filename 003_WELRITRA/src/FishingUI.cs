/*
 * Drives the fishing panel. It builds a scrolling list with one entry per FishingUpgradeType and
 * keeps the inventory count and sell-all text current through events from the fish inventory,
 * fishing manager and perks. It redraws stats and the catch progress bar every frame, and sells
 * every held fish for gold and skill points. Start subscribes the handlers; OnDestroy unsubscribes
 * the inventory and fishing-manager ones.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class FishingUI : UIPanel
{

    public TMP_Text statsText, inventorySlotsText, sellAllText;
    public ScrollViewWELRITRA scrollViewWELRITRA;
    public FishingUpgradePanel[] fishingUpgradePanels;
    public Button closeBtn, sellAllBtn;
    public BarScript fishingProgressBar;
    public TakeYourTimePanel takeYourTimePanel;

    public const int DistanceToUnlockFishing = 201;
    void Start()
    {
        // Closing goes through closeBtn, which toggles the underwater environment.
        isClosable = false;
        int totalFishingUpgrades = Enum.GetValues(typeof(FishingUpgradeType)).Length;
        scrollViewWELRITRA.SetElementCount(totalFishingUpgrades);
        {
            // The panels are the children of the scroll content and may be fewer than the
            // elements. UpdateUpgradePanels gives them consecutive indexes from the top visible
            // element: top 2 with 4 panels gives 2, 3, 4, 5.
            fishingUpgradePanels = scrollViewWELRITRA.content.GetComponentsInChildren<FishingUpgradePanel>();
            // Re-indexes the panels whenever the scroll view updates.
            scrollViewWELRITRA.onUpdateUI += UpdateUpgradePanels;
            UpdateUpgradePanels();
        }

        closeBtn.onClick.AddListener(Toolbox.instance.underwater.ToggleEnvironment);
        sellAllBtn.onClick.AddListener(SellAll);
        if (FishInventory.instance != null)
        {
            FishInventory.instance.onInventoryChanged += this.UpdateSellAllPrice;
            FishInventory.instance.onInventoryChanged += this.UpdateInventoryCount;
        }

        FishingManager.instance.onBuyUpgrade += this.UpdateInventoryCount;
        FishingManager.instance.onBuyUpgrade += this.UpdateSellAllPrice;
        FishingManager.instance.onBuyUpgrade += this.UpdateUpgradePanels;

        Perks.instance.onLevelUpSpell += this.UpdateSellAllPrice;

        UpdateSellAllPrice();
        UpdateInventoryCount();
        // Keeps the hint panel hidden once the player has closed it permanently.
        if(Game.current.hasPermanentlyClosedTakeYourTimeToFishPanel)
        {
            this.takeYourTimePanel.gameObject.SetActive(false);
        }

        // The progress bar follows the fishing turtle within the underwater canvas.
        var uiFollow = fishingProgressBar.GetComponent<UIFollowWorldObject>();
        uiFollow.target = Toolbox.instance.fishingManager.turtle.transform;
        uiFollow.canvas = Toolbox.instance.underwater.underwaterCanvas.GetComponent<Canvas>();
    }

    private void OnDestroy()
    {
        if (FishInventory.instance != null)
        {
            FishInventory.instance.onInventoryChanged -= this.UpdateSellAllPrice;
            FishInventory.instance.onInventoryChanged -= this.UpdateInventoryCount;
        }

        FishingManager.instance.onBuyUpgrade -= this.UpdateInventoryCount;
        FishingManager.instance.onBuyUpgrade -= this.UpdateSellAllPrice;
        FishingManager.instance.onBuyUpgrade -= this.UpdateUpgradePanels;
    }


    void UpdateUpgradePanels()
    {
        int boxIndex = scrollViewWELRITRA.currentElementAtTop;
        foreach (var panel in fishingUpgradePanels)
        {
            panel.Initialize(boxIndex);
            boxIndex++;
        }
    }

    void UpdateInventoryCount()
    {
        // The count comes from GetAllFishes while the colour uses GetTotalFishCount; the text
        // turns yellow once the total reaches the slot count.
        inventorySlotsText.text = string.Format("{0}/{1}", FishInventory.instance.GetAllFishes().Count, FishingManager.instance.CurrentInventorySlots);
        inventorySlotsText.color = (FishInventory.instance.GetTotalFishCount() < FishingManager.instance.CurrentInventorySlots) ? Color.white : Color.yellow;
    }

    void Update()
    {
        statsText.text = LoadFishingStrings.GetKey("Fishing speed") + ": <color=white>x" + Game.ConvertToString(FishingManager.instance.FishingSpeedMultiplier) + " </color>" + "\n" +
                            LoadFishingStrings.GetKey("Fish value") + ": <color=white>x" + Game.ConvertToString(FishingManager.instance.FishValueMultiplier) + "</color>" + "\n" +
                            LoadFishingStrings.GetKey("Catch time") + ": <color=white>" + Game.ConvertToString(FishingManager.instance.CurrentCatchTime) + "s</color>" + "\n" +
                            LoadFishingStrings.GetKey("Fish value") + ": <color=white>" + Item.GetSprite(ItemType.Gold) + " " + Game.ConvertToString(FishingManager.instance.baseFishValue) + "</color>";
        // fishProgress is drawn as a fraction of 1.
        this.fishingProgressBar.setValues(FishingManager.instance.fishProgress, 1);

        foreach (var fup in fishingUpgradePanels)
        {
            fup.ManualUpdate();
        }
    }

    void SellAll()
    {
        var allFish = FishInventory.instance.GetAllFishes();
        // With no fish, selling does nothing.
        if (allFish == null || allFish.Count == 0)
        {
            return;
        }

        double goldObtained = 0;
        int spObtained = 0;
        foreach (var fish in allFish)
        {
            goldObtained += fish.price;
            spObtained += fish.skillPointValue;
        }
        // Gold and SP are credited from the summed values before the inventory is cleared.
        Game.current.gold += goldObtained;
        Inventory.instance.AddItem(ItemType.Skill_Point, spObtained, true);
        Toolbox.instance.onGainedSP?.Invoke();
        FishInventory.instance.ClearAllFish();
        // The floating reward text and sound play only while underwater.
        if (Toolbox.instance.underwater.isUnderwater)
        {
            string txt = "";
            if (goldObtained > 0)
            {
                txt += $"{Item.GetSprite(ItemType.Gold)} +{Game.ConvertToString(goldObtained)}";
            }
            if (spObtained > 0)
            {
                txt += $"\n{Item.GetSprite(ItemType.Skill_Point)} +{spObtained}";
            }

            // Trim drops the leading newline when there was no gold.
            ObjectPool.createText(txt.Trim(), Toolbox.instance.fishingManager.turtle.transform.position + Vector3.up * 0.35f);
            AudioPlayer.PlaySound(SoundType.Get_Item);
        }

    }

    public void UpdateSellAllPrice()
    {
        var fish = FishInventory.instance.GetAllFishes();
        double goldObtained = 0;
        int spObtained = 0;
        foreach (var f in fish)
        {
            goldObtained += f.price;
            spObtained += f.skillPointValue;
        }

        // Gold and SP appear only when positive, separated by a comma when both are present.
        string txt = LoadGeneralStrings.GetKey("Sell all") + "\n";
        if (goldObtained > 0)
        {
            txt += $"{Item.GetSprite(ItemType.Gold)} {Game.ConvertToString(goldObtained, roundOff: false)}";
        }
        if (spObtained > 0)
        {
            if(goldObtained > 0)
            {
                txt += ", ";
            }
            txt += $"{Item.GetSprite(ItemType.Skill_Point)} {spObtained}";
        }


        sellAllText.text = txt;

        // The sell button is hidden while the inventory is empty.
        this.sellAllBtn.gameObject.SetActive(fish != null && fish.Count > 0);
    }

    public void PermanentlyCloseTakeYourTimePanel()
    {
    }
}
