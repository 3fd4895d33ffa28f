/*
 * Builds and drives one shared choice panel of SeedButtons, reused for seeds, building recipes,
 * food, drink, medicine, feed and gifts depending on the PanelType passed to openPanel. openPanel
 * fills each button from the data list for that mode, then sets each button's lock state and hides
 * every button past the list length. It also keeps the mode-specific state (productDatas, recipes,
 * currentGiftDatas) that the later hover and click handlers index by button.
 * OnMouseHoverOverSeedButton and ClickedSeedButton depend on that state, so openPanel must run for
 * the current mode before either is called. A click acts on the building selected in
 * BuildingManager or on the selected character or wizard, and then closes the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SeedPanel : MonoBehaviour {

    /// <summary>
    /// Mode of the last openPanel call. The hover and click handlers branch on it, and reopenPanel
    /// rebuilds the panel for it.
    /// </summary>
    public PanelType panelType;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI labelText;
    public Transform seedButtonsGroup;
    public GridLayoutGroup gridLayoutGroup;
    public RectTransform rectTransform; // UI panel holding all the buttons
    /// <summary>
    /// Filled on the first openPanel from the children of seedButtonsGroup, which replaces any
    /// array assigned in the inspector. Button position in this array lines up with the index into
    /// whichever data list the current mode uses.
    /// </summary>
    public SeedButton[] seedButtons;

    public ItemData[] grillDatas;
    public ItemData[] foodDatas;
    /// <summary>
    /// foodDatas without the items marked as eaten at a dining table. Built once during the first
    /// openPanel and used by SnackPanel for both display and clicks.
    /// </summary>
    ItemData[] snackDatas;
    public ItemData[] drinkDatas;
    public ItemData[] medicineDatas;
    public ItemData[] smeltDatas;
    /// <summary>
    /// Filtered copy of the selected building's productDatas, rebuilt on every ProducePanel open.
    /// Slot j matches button j and recipes[j], and GetOriginalProductIndex compares against it to
    /// recover unfiltered positions.
    /// </summary>
    ItemData[] productDatas; // item types
    /// <summary>
    /// Gift list chosen by the last gift-panel open. The wizard hover text reads it by button
    /// index.
    /// </summary>
    private ItemData[] currentGiftDatas;
    public ItemData[] giftDatas; // item types
    public ItemData[] creatureGiftDatas; // item types
    public ItemData[] wizardGiftDatas; // item types

    public ItemData[] assemblerDatas; // item types

    /// <summary>
    /// Read through Toolbox on every access rather than stored, so the panel always sees the
    /// container's current seed list.
    /// </summary>
    public SeedData[] seedDatas { get { return Toolbox.instance.seedPanelContainer.seedDatas; } }

    public Image descPanel;
    public TextMeshProUGUI text;

    /// <summary>
    /// Built in step with productDatas on each ProducePanel open. The lock pass, hover text and
    /// click handling all read recipes[buttonIndex].
    /// </summary>
    Recipe[] recipes;

    /// <summary>
    /// Deactivated at the start of every openPanel and reactivated only for the Cookhouse. Null
    /// entries are skipped there with an editor-only log.
    /// </summary>
    public GameObject[] emptyObjects;

    /// <summary>
    /// Panel size and grid cell size captured once on first open. Each open restores them before
    /// any per-mode resize, so a resize never builds on the previous mode's layout.
    /// </summary>
    Vector2 originalSize;
    Vector2 originalCellSize;

    /// <summary>
    /// Guards the one-time setup in openPanel, so snackDatas and the original sizes are captured
    /// from the untouched layout only once.
    /// </summary>
    bool initialized = false;

    public bool isOpen { get { return gameObject.activeSelf; } }

    /// <summary>
    /// Hides the description box on each activation so no tooltip from an earlier session shows
    /// before the player hovers a button.
    /// </summary>
    void OnEnable() {
        descPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the recipe choice for a building that has just been built.
    /// </summary>
    public void Open(BuildingScript building) {
        // The selection has to be set before openPanel, because the ProducePanel branch reads the
        // building from BuildingManager to pick the title and the products.
        BuildingManager.instance.selectedBuilding = building;
        gameObject.SetActive(true);
        openPanel(PanelType.ProducePanel);
    }

    /// <summary>
    /// Rebuilds the panel for the mode it last showed, which refreshes inventory counts and lock
    /// states after something has changed.
    /// </summary>
    public void reopenPanel() {
        openPanel(panelType);
    }

    /// <summary>
    /// Fills the panel for one mode in three passes. First it resets the layout and every button.
    /// Then one branch writes text, icons and popups for the first count buttons and builds the
    /// per-mode lists. Finally a shared pass sets lock and greyscale state and hides the unused
    /// buttons. The variable count carries the list length from the mode branch to the final pass.
    /// </summary>
    public void openPanel(PanelType _panelType) {
        panelType = _panelType;
        if (!initialized) {
            // Runs once. The first open needs the panel's rect and grid in their authored state,
            // because everything captured here is treated as the baseline later.
            seedButtons = seedButtonsGroup.GetComponentsInChildren<SeedButton>();
            var list = new System.Collections.Generic.List<ItemData>(foodDatas);
            // Iterates backwards so removing an entry does not shift entries that have not been
            // checked yet.
            for (int i = list.Count - 1; i >= 0; i--) {
                if (list[i].canBeEatenAtDiningTable) {
                    list.Remove(list[i]);
                }
            }
            snackDatas = list.ToArray();
            originalSize = rectTransform.sizeDelta;
            originalCellSize = gridLayoutGroup.cellSize;
            initialized = true;
        }

        // j walks the buttons in each mode branch and doubles as the data index. count stays 0 for
        // any mode that matches no branch, so the final pass then hides every button.
        int j = 0;
        int count = 0;
        labelText.text = "";
        foreach (var obj in emptyObjects) {
            if (obj != null) {
                obj.SetActive(false);
            }
            else {
                if (Application.isEditor) {
                    print("SeedPanel has null emptyObj");
                }
            }
        }

        // FeedPanel spreads its cells 300 units apart horizontally, and every other mode uses 4.
        // The vertical spacing is kept.
        gridLayoutGroup.spacing = new Vector2(panelType == PanelType.FeedPanel ? 300 : 4, gridLayoutGroup.spacing.y);
        // Restores the authored cell size, because the Lithium Extractor branch may have widened
        // it on a previous open.
        gridLayoutGroup.cellSize = new Vector2(originalCellSize.x, originalCellSize.y);
        // Creature gifts use a fixed height of 320. Wizard gifts shrink the width, so an original
        // width of 900 becomes 600. All other modes restore the captured size.
        if (panelType == PanelType.CreatureGiftPanel) {
            rectTransform.sizeDelta = new Vector2(originalSize.x, 320);
        }
        else if (panelType == PanelType.WizardGiftPanel) {
            rectTransform.sizeDelta = new Vector2(originalSize.x / 1.5f, originalSize.y);
        }
        else {
            rectTransform.sizeDelta = originalSize;
        }

        // Clears what earlier modes may have set on each button (hover recipe, hunger text, arrow
        // view), so leftovers do not carry over into the new mode.
        foreach (SeedButton seedButton in seedButtons) {
            seedButton.SetRecipeToShowWhenHovering(null);
            seedButton.hungerText.text = "";
            seedButton.icon.gameObject.SetActive(true);
            seedButton.arrow.SetActive(false);
        }

        if (panelType == PanelType.SeedPanel) {
            titleText.text = LoadStationsString.GetKey("Choose seed");

            // Seeds are shown in container order, and the tooltip shows how many of the required
            // consumable the inventory holds out of the 4 a planting takes, plus the grow time.
            count = seedDatas.Length;
            foreach (SeedButton seedButton in seedButtons) {
                if (j < seedDatas.Length) {
                    seedButton.text.text = seedDatas[j].displayName;
                    seedButton.icon.sprite = seedDatas[j].icon;
                    seedButton.popupScript.title = "";
                    seedButton.popupScript.body = Item.GetSprite(seedDatas[j].consumableRequired) + " " + Inventory.instance.getItemCount(seedDatas[j].consumableRequired).ToString() + "/4";
                    seedButton.popupScript.body += "\n------\n<sprite name=Time> " + Game.ConvertToString(seedDatas[j].growDuration, 1) + "s";
                }
                j++;
            }
        }
        else if (panelType == PanelType.ProducePanel) {
            // The title is picked by building type. The Incubator/Aquarium and Coop/ranch tests
            // also read the building's data fields, and any unmatched type falls back to the
            // generic crafting title.
            BuildingScript buildingScript = Toolbox.instance.buildingManager.selectedBuilding;
            var buildingType = buildingScript.buildingType;
            if (buildingType == BuildingType.Grill) {
                titleText.text = LoadStationsString.GetKey("Choose food to grill");
            }
            else if (buildingType == BuildingType.Smelter) {
                titleText.text = LoadStationsString.GetKey("Choose mineral to smelt");
            }
            else if (buildingType == BuildingType.Scuba_Station) {
                titleText.text = LoadStationsString.GetKey("Choose what to scavenge");
            }
            else if (buildingType == BuildingType.Igloo) {
                titleText.text = LoadStationsString.GetKey("Choose what you want");
            }
            else if (buildingType == BuildingType.Forge) {
                titleText.text = LoadStationsString.GetKey("Choose equipment to forge");
            }
            else if (buildingType == BuildingType.Refinery) {
                titleText.text = LoadStationsString.GetKey("Choose item to craft");
            }
            else if (buildingType == BuildingType.Miner) {
                titleText.text = LoadStationsString.GetKey("Choose an ore to mine");
            }
            else if (buildingType == BuildingType.Trap) {
                titleText.text = LoadStationsString.GetKey("Choose a bait");
            }
            else if (buildingType == BuildingType.Incubator || buildingScript.data.buildingType == BuildingType.Aquarium) {
                titleText.text = LoadStationsString.GetKey("Choose egg to incubate");
            }
            else if (buildingType == BuildingType.Cookhouse) {
                titleText.text = LoadStationsString.GetKey("Choose to prepare");
                // Only the Cookhouse shows the section label and the emptyObjects, which this open
                // deactivated at the start.
                labelText.text = LoadStationsString.GetKey("Meals<br>Other");
                foreach (var obj in emptyObjects) {
                    obj.SetActive(true);
                }
            }
            else if (buildingType == BuildingType.Desert_Stand) {
                titleText.text = LoadStationsString.GetKey("Choose to prepare");
            }
            else if (buildingType == BuildingType.Coop || buildingScript.data.isRanchOrCoralReef) {
                titleText.text = LoadStationsString.GetKey("Choose an animal to keep in this Coop");
            }
            else if (buildingType == BuildingType.Barn) {
                titleText.text = LoadStationsString.GetKey("Choose a type of feed for this cow");
            }
            else if (buildingType == BuildingType.Aquafarm) {
                titleText.text = LoadStationsString.GetKey("Choose crop to grow");
            }
            else if (buildingType == BuildingType.Power_Plant) {
                titleText.text = LoadStationsString.GetKey("Choose fuel to burn");
            }
            else if (buildingType == BuildingType.Smasher) {
                titleText.text = LoadStationsString.GetKey("Choose item to pulverize");
            }
            else {
                titleText.text = LoadStationsString.GetKey("Choose item to craft");
            }
            // Starts from the building's full product list and removes entries the save has not
            // unlocked yet. The positional checks below each inspect the array as left by the
            // removals before them. For example, once index 2 is removed, the entry that was at 3
            // sits at 2.
            productDatas = buildingScript.data.productDatas;
            if (!Main.instance.gameData.hasDrumstick) {
                // The drumstick is only looked for as the last entry, and the array is only
                // shortened when it is actually there.
                if (productDatas.Length != 0 && productDatas[productDatas.Length - 1].itemType == ItemType.Drumstick) {
                    var list = new System.Collections.Generic.List<ItemData>(productDatas);
                    list.RemoveAt(productDatas.Length - 1);
                    productDatas = list.ToArray();
                }
            }
            if ((!Main.instance.gameData.hasPizza && productDatas.Length > 2 && productDatas[2].itemType == ItemType.Pizza)) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.RemoveAt(2);
                productDatas = list.ToArray();
            }
            // Remove Seafood Platter from building recipe, unless unlocked
            if (!Main.instance.gameData.hasSeafoodPlatter && productDatas.Length > 3 && productDatas[3].itemType == ItemType.SeafoodPlatter) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.RemoveAt(3);
                productDatas = list.ToArray();
            }
            // Remove Stargazy Pie from Oven recipes
            if (!Main.instance.gameData.hasAstroIsland && productDatas.Length > 12 && productDatas[12].itemType == ItemType.Stargazy_Pie) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.RemoveAt(12);
                productDatas = list.ToArray();
            }
            // Remove BasicRabbitStew from Oven recipes
            if (!Main.instance.gameData.hasSeafoodPlatter && productDatas.Length > 13 && productDatas[13].itemType == ItemType.FreshRabbitStew) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.RemoveAt(13);
                productDatas = list.ToArray();
            }
            // Remove Crab Cakes from Oven recipes
            if (!Main.instance.gameData.hasSeafoodPlatter || !Main.instance.gameData.hasPizza || !Main.instance.gameData.hasWizardIsland) {
                if (productDatas.Length > 11 && productDatas[11].itemType == ItemType.Crab_Cakes) {
                    var list = new System.Collections.Generic.List<ItemData>(productDatas);
                    list.RemoveAt(11);
                    productDatas = list.ToArray();
                }
            }
            // Remove Insect Hotpot from Cookhouse recipes
            if (!Main.instance.gameData.hasAstroIsland && productDatas.Length > 3 && productDatas[3].itemType == ItemType.InsectHotpot) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.RemoveAt(3);
                productDatas = list.ToArray();
            }
            // Remove Flying robots from Assembler building recipe, unless unlocked
            if (!Main.instance.gameData.hasDrones) {
                // Walks backwards so several flying-robot variants can be removed in one pass
                // without skipping neighbours.
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                for (int k = list.Count - 1; k >= 0; k--) {
                    if (list[k].itemType == ItemType.FlyingRobot || list[k].itemType == ItemType.FlyingRobotBad || list[k].itemType == ItemType.FlyingRobotDelivery) {
                        list.RemoveAt(k);
                    }
                }
                productDatas = list.ToArray();
            }

            // Remove SkyLantern from Oven recipes, unless unlocked
            if (!Game.current.hasUnlockedSkyLanternRecipe) {
                // Removes the matching ItemData instance if present, and leaves the list unchanged
                // if it is absent.
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.Remove(Inventory.instance.getItemData(ItemType.Sky_Lantern));
                productDatas = list.ToArray();
            }
            // Remove mooncake from Oven recipes, unless unlocked
            if (!Game.current.hasUnlockedMooncakeRecipe) {
                var list = new System.Collections.Generic.List<ItemData>(productDatas);
                list.Remove(Inventory.instance.getItemData(ItemType.Mooncake));
                productDatas = list.ToArray();
            }

            // recipes is sized to the filtered list, so recipes[j] always corresponds to button j
            // and productDatas[j].
            count = productDatas.Length;
            recipes = new Recipe[productDatas.Length];
            foreach (SeedButton seedButton in seedButtons) {
                if (j < productDatas.Length) {
                    ItemData itemData = productDatas[j];
                    Recipe recipe = null;
                    if (buildingType == BuildingType.Trap) {
                        // Every trap slot uses the Bait recipe, and j selects which of its
                        // variants applies.
                        recipe = new Recipe(ItemType.Bait, j);
                        recipes[j] = recipe;
                    }
                    else if (buildingType == BuildingType.Lithium_Extractor) {
                        recipe = new Recipe(productDatas[j].itemType, j);
                        recipes[j] = recipe;
                        // Widens the cells by 2.25x (a 100-unit cell becomes 225) and swaps the
                        // single icon for an input-to-output arrow view built from the recipe's
                        // first ingredient and this product.
                        gridLayoutGroup.cellSize = new Vector2(originalCellSize.x * 2.25f, originalCellSize.y);
                        seedButton.icon.gameObject.SetActive(false);
                        seedButton.arrow.gameObject.SetActive(true);
                        seedButton.inputIcon.sprite = Inventory.instance.getItemData(recipe.ingredients[0]).icon;
                        seedButton.outputIcon.sprite = itemData.icon;
                    }
                    else if (buildingType == BuildingType.Power_Plant || buildingType == BuildingType.Barn || buildingType == BuildingType.Incubator || buildingScript.data.buildingType == BuildingType.Aquarium) {
                        // For these types the button shows the recipe's first ingredient (fuel,
                        // feed or egg) rather than the product. For Incubator and Aquarium, slots
                        // 0 to 3 use their own position as the recipe index and slot 4 onwards
                        // uses 0. For example, j = 5 gives index 0.
                        int index = j;
                        if (buildingType == BuildingType.Incubator || buildingScript.data.buildingType == BuildingType.Aquarium) {
                            if (j >= 4) {
                                index = 0;
                            }
                        }
                        recipe = new Recipe(productDatas[j].itemType, index);
                        recipes[j] = recipe;
                        itemData = Inventory.instance.getItemData(recipe.ingredients[0]);
                    }
                    else if (buildingType == BuildingType.Igloo) {
                        // Every Igloo product uses recipe index 1.
                        recipe = new Recipe(productDatas[j].itemType, 1);
                        recipes[j] = recipe;
                    }
                    else if (buildingScript.data.recipeDatas.Length != 0) {
                        // recipeDatas lines up with the building's unfiltered productDatas, so the
                        // filtered slot is mapped back to its original position first.
                        int r = GetOriginalProductIndex(buildingScript.data.productDatas, j);
                        // Coop buttons show the animal from the recipe data instead of the product
                        // item.
                        if (buildingScript.data.isCoop) {
                            itemData = buildingScript.data.recipeDatas[r].animal;
                        }
                        recipe = new Recipe(buildingScript.data.recipeDatas[r].output.itemType, buildingScript.data.recipeDatas[r].index);
                        recipes[j] = recipe;
                    }
                    else {
                        // When two neighbouring products share an item type, the second one takes
                        // recipe index 1, so the two buttons get different recipes. Two Plank
                        // entries in a row, for example, give indexes 0 and 1.
                        int idx = 0;
                        if (j > 0 && productDatas[j].itemType == productDatas[j - 1].itemType) {
                            // HACK: avoid duplicating recipes
                            idx = 1;
                        }
                        recipe = new Recipe(productDatas[j].itemType, idx);
                        recipes[j] = recipe;
                    }

                    // The Smasher shows what gets pulverized, so the icon and name come from the
                    // first ingredient.
                    if (buildingType == BuildingType.Smasher) {
                        itemData = Inventory.instance.getItemData(recipe.ingredients[0]);
                    }

                    // The button label gets a count suffix when the recipe yields more than one,
                    // so an output of 3 shows "\nx3". Coop and Meteor Magnet are forced to 1 so
                    // they never show a suffix.
                    var outputCount = recipe.outputCounts[0];
                    if (buildingType == BuildingType.Coop || buildingType == BuildingType.Meteor_Magnet) {
                        outputCount = 1;
                    }
                    if (itemData == null) {
                        print(j);
                    }
                    seedButton.text.text = itemData.displayName + (outputCount == 1 ? "" : string.Format("\nx{0}", outputCount));
                    seedButton.icon.sprite = itemData.icon;
                    seedButton.popupScript.title = "";
                    seedButton.popupScript.body = "";

                    if (buildingType == BuildingType.Trap) {
                        // One line per possible catch, pairing chances[l] with trapOutputs[l], so
                        // the two arrays are expected to have the same length.
                        for (int l = 0; l < recipe.chances.Length; l++) {
                            seedButton.popupScript.body += (recipe.chances[l]).ToString() + "% " + Item.GetSprite(recipe.trapOutputs[l]) + "\n";
                        }
                    }
                    else {
                        if (buildingType == BuildingType.Power_Plant) {
                            string durationString = "\n" + LoadMessageStrings.GetKey("Fuel duration") + string.Format(": {0}s ", recipe.duration);
                            string pollution = LoadMessageStrings.GetKey("Pollution");
                            string high = LoadMessageStrings.GetKey("High");
                            string medium = LoadMessageStrings.GetKey("Medium");
                            string low = LoadMessageStrings.GetKey("Low");
                            string none = LoadMessageStrings.GetKey("None");
                            string power = LoadMessageStrings.GetKey("Power");
                            // Each fuel gets a fixed pollution and duration description. BirdPoop,
                            // DinoPoop and any unlisted ingredient leave the body empty. Only
                            // hydrogen adds a power line, built from powerPlantPowerProductionMult
                            // x 100, so a multiplier of 1.5 shows 150%.
                            switch (recipe.ingredients[0]) {
                                case ItemType.BirdPoop:
                                case ItemType.DinoPoop:
                                    break;
                                case ItemType.Wood:
                                    seedButton.popupScript.body = string.Format("{0}: <color=#ffaa00>300% ({1})</color>{2}<color=#ffaa00>({3})</color>\n", pollution, high, durationString, low);
                                    break;
                                case ItemType.Coal:
                                    seedButton.popupScript.body = string.Format("{0}: <color=#ffaa00>300% ({1})</color>{2}({3})\n", pollution, high, durationString, medium);
                                    break;
                                case ItemType.Fuel:
                                    seedButton.popupScript.body = string.Format("{0}: <color=#ffaa00>300% ({1})</color>{2}<color=green>({3})</color>\n", pollution, high, durationString, high);
                                    break;
                                case ItemType.Oil:
                                    seedButton.popupScript.body = string.Format("{0}: 100% <color=green>({1})</color>{2}<color=green>({3})</color>\n", pollution, low, durationString, high);
                                    break;
                                case ItemType.Hydrogen:
                                    seedButton.popupScript.body = string.Format("{0}: <color=green>0%</color>{1}<color=green>({2})</color>\n{3}: {4}% <color=green>({5})</color>\n", pollution, durationString, high, power, recipe.powerPlantPowerProductionMult * 100, high);
                                    break;
                            }
                        }
                        else {
                            for (int l = 0; l < recipe.ingredients.Length; l++) {
                                // Shows owned/required per ingredient. Buildings that require full
                                // loads use consumeMax at the same position instead of the
                                // recipe's count.
                                var requiredCount = buildingScript.data.requireMaxConsumables ? buildingScript.data.consumeMax[l] : recipe.ingredientCounts[l];
                                seedButton.popupScript.body += Item.GetSprite(recipe.ingredients[l]) + " " + Inventory.instance.getItemCount(recipe.ingredients[l]).ToString() + "/" + requiredCount.ToString() + "\n";
                            }
                        }
                    }
                    // Except at the Power Plant, the hover recipe view replaces the text popup and
                    // the body built above is cleared. The Power Plant therefore keeps its fuel
                    // text, and the other buildings show the recipe on hover.
                    if (buildingType != BuildingType.Power_Plant) {
                        seedButton.SetRecipeToShowWhenHovering(recipe);
                        seedButton.popupScript.body = "";
                    }
                }
                j++;
            }
        }
        else if (panelType == PanelType.EatPanel || panelType == PanelType.SnackPanel || panelType == PanelType.FeedPanel) {
            // Eat uses foodDatas, Snack uses the dining-table-free snackDatas, and Feed uses the
            // selected building's unfiltered products. Each button's label is the owned count.
            ItemData[] datas = foodDatas;
            if (panelType == PanelType.SnackPanel) {
                titleText.text = LoadStationsString.GetKey("Choose food for settlers to eat");
                datas = snackDatas;
            }
            else if (panelType == PanelType.EatPanel) {
                titleText.text = LoadStationsString.GetKey("Choose food to eat");
            }
            else if (panelType == PanelType.FeedPanel) {
                titleText.text = LoadStationsString.GetKey("Choose feed");
                datas = Toolbox.instance.buildingManager.selectedBuilding.data.productDatas;
            }
            count = datas.Length;

            foreach (SeedButton seedButton in seedButtons) {
                if (j < datas.Length) {
                    ItemData itemData = datas[j];
                    seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
                    seedButton.icon.sprite = itemData.icon;
                    seedButton.popupScript.title = itemData.displayName;
                    seedButton.popupScript.body = itemData.displayDesc;
                    // The hunger text depends on both the mode and the item, so the button works
                    // it out itself.
                    seedButton.SetHungerText(panelType, itemData);
                }
                j++;
            }
        }
        else if (panelType == PanelType.DrinkPanel) {
            titleText.text = LoadStationsString.GetKey("Choose drink");
            count = drinkDatas.Length;
            foreach (SeedButton seedButton in seedButtons) {
                if (j < drinkDatas.Length) {
                    ItemData itemData = drinkDatas[j];
                    seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
                    seedButton.icon.sprite = itemData.icon;
                    seedButton.popupScript.title = itemData.displayName;
                    seedButton.popupScript.body = itemData.displayDesc;
                }
                j++;
            }
        }
        else if (panelType == PanelType.HealPanel) {
            titleText.text = LoadStationsString.GetKey("Choose medicine to consume");
            count = medicineDatas.Length;
            foreach (SeedButton seedButton in seedButtons) {
                if (j < medicineDatas.Length) {
                    ItemData itemData = medicineDatas[j];
                    seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
                    seedButton.icon.sprite = itemData.icon;
                    seedButton.popupScript.title = itemData.displayName;
                    seedButton.popupScript.body = itemData.displayDesc;
                }
                j++;
            }
        }
        else if (panelType == PanelType.SettlerGiftPanel || panelType == PanelType.CreatureGiftPanel || panelType == PanelType.WizardGiftPanel) {
            titleText.text = LoadStationsString.GetKey("Choose gift");
            // Creature and wizard gifts have their own lists, and the settler gift panel falls
            // back to giftDatas.
            currentGiftDatas = panelType == PanelType.CreatureGiftPanel ? creatureGiftDatas : (panelType == PanelType.WizardGiftPanel ? wizardGiftDatas : giftDatas);
            count = currentGiftDatas.Length;
            if (panelType == PanelType.CreatureGiftPanel) {
                // hack for favourite food
                currentGiftDatas[currentGiftDatas.Length - 1] = UIManager.instance.creaturePanel.selectedCharacter.creature.favouriteFood;
            }
            foreach (SeedButton seedButton in seedButtons) {
                if (j < currentGiftDatas.Length) {
                    ItemData itemData = currentGiftDatas[j];
                    seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
                    seedButton.icon.sprite = currentGiftDatas[j].icon;
                    seedButton.popupScript.title = itemData.displayName;
                    seedButton.popupScript.body = itemData.rawDescription;
                    // The tooltip adds either a friendship gain or wizard experience, with
                    // friendship taking priority when both are positive.
                    if (itemData.friendshipAmount > 0) {
                        seedButton.popupScript.body += string.Format("\n<color=green>+{0} {1}</color>", itemData.friendshipAmount, LoadGeneralStrings.GetKey("Friendship"));
                    }
                    else if (itemData.wizardExperience > 0) {
                        seedButton.popupScript.body += string.Format("\n<color=green>+{0} {1}</color>", itemData.wizardExperience, LoadGeneralStrings.GetKey("Experience"));
                    }
                }
                j++;
            }
        }

        // Activation comes after filling. The lock pass below runs either way, because openPanel
        // can be called on a panel that is already open.
        gameObject.SetActive(true); // won't do anything if it's already active

        // need to do enable/disable here, because openPanel can run without enabling
        int x = 0;
        foreach (SeedButton seedButton in seedButtons) {
            // Only the first count buttons are shown. With 6 entries and 10 buttons, buttons 6 to
            // 9 are hidden.
            if (x < count) {
                var isLockedByResearch = false;
                var isDifferentIsland = false;
                var isLockedByOtherRequirements = false;
                var researchRequired = ResearchType.NIL;
                if (panelType == PanelType.SeedPanel) {
                    researchRequired = seedDatas[x].requiredResearch;
                    // A seed is locked only when it names a research that has not been completed.
                    // NIL means no research is needed.
                    isLockedByResearch = researchRequired != ResearchType.NIL && (!Toolbox.instance.researchManager.CheckIfHasResearched(researchRequired));
                    BuildingScript buildingScript = Toolbox.instance.buildingManager.selectedBuilding;
                    // The island check has three outcomes. A golden garden accepts any seed. A
                    // seed whose first island entry is All_Islands grows anywhere. Otherwise the
                    // building's island must be in the seed's island list.
                    if (buildingScript.goldenLevel > 0) { // golden garden can plant any seed
                        isDifferentIsland = false;
                    }
                    else if (seedDatas[x].islands.Count > 0 && seedDatas[x].islands[0] == IslandType.All_Islands) {
                        isDifferentIsland = false;
                    }
                    else {
                        isDifferentIsland = !seedDatas[x].islands.Contains((IslandType)buildingScript.island);
                    }
                }
                else if (panelType == PanelType.ProducePanel) {
                    researchRequired = recipes[x].requiredResearch;
                    isLockedByResearch = researchRequired != ResearchType.NIL && (!Toolbox.instance.researchManager.CheckIfHasResearched(researchRequired));
                    // Recipes can also be greyed out for reasons other than research, which the
                    // button decides from the building and the recipe's first output.
                    isLockedByOtherRequirements = seedButton.CheckIfLockedByOtherRequirements(Toolbox.instance.buildingManager.selectedBuilding, recipes[x].outputs[0]);
                }
                seedButton.isLockedByResearch = isLockedByResearch;
                seedButton.isDifferentIsland = isDifferentIsland;
                // Greyscale covers all three reasons, but only the research and island flags are
                // stored. The click handler blocks only on those two.
                seedButton.SetGreyscale(isLockedByResearch || isDifferentIsland || isLockedByOtherRequirements);
                seedButton.researchRequired = researchRequired;
                seedButton.gameObject.SetActive(true);
            }
            else {
                seedButton.gameObject.SetActive(false);
            }
            x++;
        }
        // Clears any tooltip left over from the previous contents, because the button under the
        // cursor may now mean something else.
        descPanel.gameObject.SetActive(false);
        text.text = "";
    }

    /// <summary>
    /// Fills the description box for the hovered button using its index into the current mode's
    /// data. The ProducePanel branch reads recipes and productDatas as built by the last openPanel.
    /// Modes without a branch hide the box.
    /// </summary>
    public void OnMouseHoverOverSeedButton(SeedButton seedButton) {
        int index = seedButton.index;
        descPanel.gameObject.SetActive(true);

        if (panelType == PanelType.SeedPanel) {
            // Reasons a seed is locked take precedence over the seed's own description, in the
            // same order the click handler checks them.
            if (seedButton.isLockedByResearch) {
                this.text.text = string.Format(LoadMessageStrings.GetKey("ResearchXToUnlock"), "<color=yellow>" + Toolbox.instance.researchManager.GetData(seedButton.researchRequired).displayName + "</color>");
            }
            else if (seedButton.isDifferentIsland) {
                text.text = LoadMessageStrings.GetKey("CanOnlyBeGrownOnAnotherIsland");
            }
            else {
                SeedData seedData = seedDatas[index];
                // Names the required seed item and then gives the seed's description.
                this.text.text = string.Format(LoadMessageStrings.GetKey("YouNeed4SeedsToGrowThis"), Item.GetNameAndSprite(seedData.consumableRequired) ?? "") + "\n" + seedData.displayDesc;
            }
        }
        else if (panelType == PanelType.ProducePanel) {
            Recipe recipe = recipes[index];
            BuildingScript buildingScript = Toolbox.instance.buildingManager.selectedBuilding;
            if (buildingScript.buildingType == BuildingType.Grill) {
                // The grill and smelter tooltips format the same four arguments, then add a large
                // ingredient-to-output sprite line.
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Grill"), "1", Item.GetName(ItemType.Log), buildingScript.data.duration); ;
                text.text += "<br><size=200%>" + Item.GetSprite(recipe.ingredients[0]) + " -> " + Item.GetSprite(recipe.outputs[0]);
            }
            else if (buildingScript.buildingType == BuildingType.Smelter) {
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Smelter"), "1", Item.GetName(ItemType.Log), buildingScript.data.duration); ;
                text.text += "<br><size=200%>" + Item.GetSprite(recipe.ingredients[0]) + " -> " + Item.GetSprite(recipe.outputs[0]);
            }
            else if (buildingScript.buildingType == BuildingType.Scuba_Station) {
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Scuba_Station"), "1", Item.GetSprite(productDatas[index].itemType), recipe.duration);
            }
            else if (buildingScript.buildingType == BuildingType.Igloo) {
                // The Igloo reuses the Scuba Station tooltip key but passes the ingredient and
                // output counts and sprites as its four arguments.
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Scuba_Station"), recipe.ingredientCounts[0], Item.GetSprite(recipe.ingredients[0]), recipe.outputCounts[0], Item.GetSprite(recipe.outputs[0]));
            }
            else if (buildingScript.buildingType == BuildingType.Power_Plant) {
                // The shown power is the building's base power production times the fuel's
                // multiplier, so a base of 10 with a multiplier of 1.5 gives 15.
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Power_Plant"), Item.GetSprite(recipe.ingredients[0]), buildingScript.powerProductionWithoutRecipe * recipe.powerPlantPowerProductionMult, recipe.duration);
            }
            else if (buildingScript.buildingType == BuildingType.Cookhouse || buildingScript.buildingType == BuildingType.Desert_Stand) {
                text.text = Inventory.instance.getItemData(productDatas[index].itemType).rawDescription;
            }
            else if (buildingScript.buildingType == BuildingType.Cauldron) {
                // The Cauldron only explains greyed-out buttons. For an enabled one the text is
                // left as it was.
                if (seedButton.isGrayscale) {
                    text.text = LoadStationsString.GetKey("YouNeedABetterWand");
                }
            }
            else if (buildingScript.buildingType == BuildingType.Forge) {
                text.text = Inventory.instance.getItemData(productDatas[index].itemType).displayDesc;
            }
            else if (buildingScript.buildingType == BuildingType.Lithium_Extractor) {
                // Shows the ingredient count and name in yellow, the output in green, and then the
                // process time.
                text.text = string.Format(LoadStationsString.GetKey("btnTooltip_Generic"), string.Format("<color=yellow><b>{0}</b> {1}</color>", recipe.ingredientCounts[0], Item.GetNameAndSprite(recipe.ingredients[0])), string.Format("<color=green><b>{0}</b> {1}</color>", recipe.outputCounts[0], Item.GetNameAndSprite(recipe.outputs[0])));
                text.text += string.Format("\n\n{0}s <sprite name=Time>", recipe.duration);
            }
        }
        else if (panelType == PanelType.WizardGiftPanel) {
            var itemData = currentGiftDatas[seedButton.index];
            if (itemData.friendshipAmount > 0) {
                this.text.text = string.Format("\n<color=green>+{0} {1}</color>", itemData.friendshipAmount, LoadGeneralStrings.GetKey("Friendship"));
            }
            else if (itemData.wizardExperience > 0) {
                this.text.text = string.Format("\n<color=green>+{0} {1}</color>", itemData.wizardExperience, LoadGeneralStrings.GetKey("Experience"));
            }
            else {
                this.text.text = "";
            }
        }
        else if (panelType == PanelType.SettlerGiftPanel) {
            this.text.text = "";
        }
        else {
            descPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lets UI events that pass a plain index reach the same handler as a button reference.
    /// </summary>
    public void ClickedSeedButton(int index) {
        ClickedSeedButton(seedButtons[index]);
    }

    /// <summary>
    /// Applies the choice for the current mode. Locked and inactive buttons return early with no
    /// effect, and the index comes from the button itself. Seed, produce, snack and feed choices
    /// configure the selected building. Food, drink and medicine are consumed through the
    /// container, and gifts go to the selected creature, wizard or settler. Every path that gets
    /// past the checks ends by closing the panel.
    /// </summary>
    public void ClickedSeedButton(SeedButton seedButton) {
        // The research and island checks run before the active check, so a locked button still
        // produces its message.
        if (seedButton.isLockedByResearch == true) {
            MessageScript.instance.DisplayMessageWithKey("ResearchXToUnlock", Toolbox.instance.researchManager.GetData(seedButton.researchRequired).displayName, "", 2);
            return;
        }
        if (seedButton.isDifferentIsland == true) {
            MessageScript.instance.DisplayMessageWithKey("CanOnlyBeGrownOnAnotherIsland", "", "", 2);
            return;
        }
        if (!seedButton.gameObject.activeSelf) {
            return; // don't do anything for SeedButtons that aren't active (lack recipe, etc).
        }
        int index = seedButton.index;
        if (panelType == PanelType.SeedPanel) {
            BuildingScript buildingScript = Toolbox.instance.buildingManager.selectedBuilding;
            var canSubtract = false;
            // The seed is set either way. canSubtract only records whether the inventory holds the
            // 4 seeds that planting takes.
            if (Inventory.instance.CheckIfEnoughItems(seedDatas[index].consumableRequired, 4, true, true)) {
                canSubtract = true;
            }

            buildingScript.setFarmSeed(seedDatas[index], canSubtract);
            Toolbox.instance.buildingManager.SelectBuilding(buildingScript);
            this.close();
        }
        else if (panelType == PanelType.ProducePanel) {
            BuildingScript buildingScript = Toolbox.instance.buildingManager.selectedBuilding;

            Recipe recipe = recipes[index];
            var haveInInventory = true;

            // Buildings that need full loads require 4 of the first ingredient. Without them the
            // click returns and the panel stays open.
            if (buildingScript.data.requireMaxConsumables) {
                // all
                if (Inventory.instance.CheckIfEnoughItems(recipe.ingredients[0], 4, true, true)) {
                    haveInInventory = true;
                }
                else {
                    return;
                }
            }
            else {
                // partial
                for (int i = 0; i < recipe.ingredients.Length; i++) {
                    var item = recipe.ingredients[i];
                    // Amounts of the same ingredient already loaded into the building reduce what
                    // the inventory must cover. For example, with 5 required and 2 loaded, 3 are needed.
                    var alreadyAdded = buildingScript.currConsumables.Length > i && buildingScript.resourcesConsumed[i] == item ? buildingScript.currConsumables[i] : 0;
                    var required = recipe.ingredientCounts[i] - alreadyAdded;
                    if (Inventory.instance.getItemCount(item) < required) {
                        haveInInventory = false;
                        break;
                    }
                }
                if (haveInInventory) {
                    // This removes the reduced amount checked above, not the full recipe count.
                    for (int i = 0; i < recipe.ingredients.Length; i++) {
                        var item = recipe.ingredients[i];
                        var alreadyAdded = buildingScript.currConsumables.Length > i && buildingScript.resourcesConsumed[i] == item ? buildingScript.currConsumables[i] : 0;
                        // Clamped so that a building holding more than the recipe needs removes
                        // nothing. For example, 5 required and 7 loaded gives max(0, -2) = 0.
                        var count = Mathf.Max(0, recipe.ingredientCounts[i] - alreadyAdded);
                        Inventory.instance.RemoveItem(item, count, true);
                    }
                }
            }

            // The recipe is set even when ingredients are short. haveInInventory tells the
            // building whether the inventory covered them.
            buildingScript.SetRecipe(recipe, haveInInventory);
            Toolbox.instance.buildingManager.ReselectSelectedBuilding();
            this.close();
        }
        else if (panelType == PanelType.EatPanel) {
            ItemData itemData = foodDatas[index];
            Toolbox.instance.seedPanelContainer.Eat(itemData);
            // The label is refreshed to the new owned count. The panel still closes at the end of
            // the method.
            seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
        }
        else if (panelType == PanelType.SnackPanel || panelType == PanelType.FeedPanel) {
            // A snack click indexes snackDatas. A feed click indexes the building's products.
            ItemData itemData = panelType == PanelType.FeedPanel ? Toolbox.instance.buildingManager.selectedBuilding.data.productDatas[index] : snackDatas[index];
            var building = Toolbox.instance.buildingManager.selectedBuilding;
            if (panelType == PanelType.FeedPanel) {
                itemData = building.data.productDatas[index];
            }
            // Being in stock is not required. The building gets the recipe either way, along with
            // whether one unit is available.
            var inStock = Inventory.instance.CheckIfEnoughItems(itemData.itemType, 1, true, true);
            // A feed recipe has no output item and carries the chosen item's type in its index
            // argument.
            Recipe feedRecipe = new Recipe(ItemType.NIL, (int)itemData.itemType);
            building.SetRecipe(feedRecipe, inStock);
            close();
        }
        else if (panelType == PanelType.DrinkPanel) {
            ItemData itemData = drinkDatas[index];
            Toolbox.instance.seedPanelContainer.Eat(itemData);
            seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
        }
        else if (panelType == PanelType.HealPanel) {
            ItemData itemData = medicineDatas[index];
            Toolbox.instance.seedPanelContainer.Eat(itemData);
            seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
        }
        else if (panelType == PanelType.CreatureGiftPanel) {
            ItemData itemData = creatureGiftDatas[index];
            Character character = UIManager.instance.creaturePanel.selectedCharacter;
            // A gift is only given while the creature is below its max level and at least one of
            // the item is owned. The count label is refreshed either way.
            if (character != null && character.creature.level < character.creature.maxLevel) {
                if (Inventory.instance.CheckIfEnoughItems(itemData.itemType, 1, true, true)) {
                    character.creature.Gift(itemData);
                }
            }
            seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
        }

        else if (panelType == PanelType.WizardGiftPanel) {
            ItemData itemData = wizardGiftDatas[index];
            // After a successful gift the wizard panel is reopened to show the new state.
            Wizard wizard = Singleton<WizardCanvas>.instance.wizardPanel.wizard;
            if (wizard != null) {
                if (Inventory.instance.CheckIfEnoughItems(itemData.itemType, 1, true, true)) {
                    wizard.Gift(itemData.itemType);
                    Singleton<WizardCanvas>.instance.OpenWizardPanel(wizard);
                    seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
                }
            }
        }
        else if (panelType == PanelType.SettlerGiftPanel) {
            ItemData itemData = giftDatas[index];
            if (Inventory.instance.CheckIfEnoughItems(itemData.itemType, 1, true, true)) {
                // Of the settler gifts, only the Heart does anything here, opening a dialog when
                // at least one is owned.
                if (itemData.itemType == ItemType.Heart) {
                    Dialog.displayDialog(218);
                }
            }
            seedButton.text.text = Inventory.instance.getItemCount(itemData.itemType).ToString() ?? "";
        }
        // Reached by the food, drink, medicine and gift modes. The seed, produce, snack and feed
        // branches have already closed the panel, and deactivating it again is harmless.
        close();
    }

    /// <summary>
    /// Deactivating the object is all it takes to close the panel, and isOpen reports that same
    /// active state.
    /// </summary>
    public void close() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps position filteredIndex in the filtered productDatas back to its position in the
    /// unfiltered array all. It walks all in order and advances k only on matching entries. For
    /// example, with all = [A,B,C,D] and productDatas = [A,C,D], index 1 matches C at i = 2. If no
    /// match is found, filteredIndex is returned unchanged.
    /// </summary>
    private int GetOriginalProductIndex(ItemData[] all, int filteredIndex) {
        int k = 0;
        for (int i = 0; i < all.Length; i++) {
            // Matching compares ItemData references. The k bound stops the walk once every
            // filtered entry has been matched.
            if (k < productDatas.Length && all[i] == productDatas[k]) {
                if (k == filteredIndex) {
                    return i;
                }
                k++;
            }
        }
        return filteredIndex;
    }
}
