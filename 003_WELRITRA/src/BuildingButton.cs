/*
 * Runs one button in the building bar, configured either as a building button or as a tools
 * button. Initialize fills the button from the BuildingData for a building type: its icon,
 * localized texts, lock state, F-key shortcut, a resource icon and the "new" flashing.
 * InitializeToolsButton instead sets up one of four tool actions chosen by the button's position.
 * ClickedButton either runs the tool action or passes a building through a chain of checks. It
 * then calls selectButton, which enters building mode and highlights this button among its
 * siblings. Texts are refreshed on locale changes through the subscription made in Awake.
 */
using Photon.Pun;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuildingButton : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means the position has not been read from the object name yet. It is filled on
    /// the first Initialize or InitializeToolsButton call and kept afterwards.
    /// </summary>
    private int index = -1;
    /// <summary>
    /// The shortcut applies only to indices 0 to 8, meaning F1 to F9. For example, index 8 shows
    /// "F9" and index 9 shows no shortcut.
    /// </summary>
    bool showShortcutKeyTooltip => Game.allowF1ToF12 && index + 1 < 10;
    public TextMeshProUGUI text, shortcutKeyText, costText;
    public GameObject glow;
    public Button button;
    public BuildingData buildingData;
    public BuildingType buildingType;
    public PopupScript popupScript;
    public Image image;
    public Image icon;
    public Image resourceProducedIcon;
    public GameObject costPanel;
    public Image costIcon;
    public GameObject lockedIcon;

    //new tag and white flashing
    [Header("New Tag and White Flashing")]
    public GameObject newTag;
    public Animator whiteFlashAnimator;
    public Image whiteFlashImage;

    //auto assigned in inspector
    [Header("Auto Assigned")]
    public bool isLocked;
    public ResearchData researchRequired;
    /// <summary>
    /// This flag switches ClickedButton between the tool actions and building selection.
    /// </summary>
    bool isTools;

    /// <summary>
    /// Runs the whole setup again with the stored type, which recomputes the lock state, texts and
    /// icons.
    /// </summary>
    public void unlock()
    {
        Initialize(buildingType);
    }

    private void Awake()
    {
        LocalizationSettings.SelectedLocaleChanged += UpdateTextsAndTooltips;
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= UpdateTextsAndTooltips;
    }

    public void Initialize(BuildingType buildingType)
    {
        // The parameter is then overwritten with the type stored on the fetched data, and the
        // checks later in this method read that parameter.
        this.buildingType = buildingType;
        
        if (index == -1)
            index = Toolbox.getIndex(name);

        isTools = false;
        buildingData = BuildingManager.instance.GetBuildingData(buildingType);
        buildingType = buildingData.buildingType;

        //set icon based on island
        if (Game.current.currentIsland == (int)IslandType.Shaktoolik && buildingData.icon2 != null)
            icon.sprite = buildingData.icon2;
        else
            icon.sprite = buildingData.icon;

        //update text (localized)
        UpdateTextsAndTooltips(LocalizationSettings.SelectedLocale);

        //if havendock, update lock state
        if (Game.isHavendock)
            isLocked = Toolbox.instance.researchManager.CheckIfBuildingLocked(buildingType, this);
        UpdateLockedUI();

        //show shortcut actions with F1 to F12
        if (showShortcutKeyTooltip)
            shortcutKeyText.text = "F" + (index + 1).ToString();
        else
            shortcutKeyText.transform.parent.gameObject.SetActive(false);

        //Resource produced icon
        if (buildingData.resourceProduced != ItemType.MAX_COUNT)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(buildingData.resourceProduced).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingData.statRestored != null && buildingData.statRestored.itemType == ItemType.Warmth)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Warmth).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingType == BuildingType.Trap)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Rat_Pelt).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingType == BuildingType.Grill)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Coal).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingType == BuildingType.Mattress)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Wool).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingData.statRestored != null && buildingData.statRestored.itemType == ItemType.Laser_Cutter_Fuel)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Laser_Cutter_Fuel).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if(buildingType == BuildingType.Turbine)
        {
            resourceProducedIcon.sprite = Inventory.instance.getItemData(ItemType.Electricity).icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else if (buildingData.canCraftItems && buildingData.productDatas.Length > 0)
        {
            resourceProducedIcon.sprite = buildingData.productDatas[0].icon;
            resourceProducedIcon.gameObject.SetActive(true);
        }
        else
            resourceProducedIcon.gameObject.SetActive(false);

        //update new tag and white flashing
        if (CheckIfShouldShowNewTag(buildingType))
            ShowNewTagAndStartWhiteFlashing();
        else
            HideNewTagAndStopWhiteFlashing();

        // These overrides run after the new-tag decision and change only this button's visuals.
        // The type stays in buildingTypesWithNewTag, which the tab's own tag still reads.
        if (!PhotonNetwork.OfflineMode && buildingData.notAvailableInMultiplayer)
        {
            HideNewTagAndStopWhiteFlashing();
        }

        if (buildingData.buildingType == BuildingType.Bridge)
        {
            HideNewTagAndStopWhiteFlashing();
        }

        if (PhotonNetwork.OfflineMode && buildingData.buildingType == BuildingType.Item_Dropper)
        {
            HideNewTagAndStopWhiteFlashing();
        }
    }

    /// <summary>
    /// The locale argument is ignored; the texts are rebuilt from buildingData.
    /// </summary>
    void UpdateTextsAndTooltips(UnityEngine.Localization.Locale locale)
    {
        ReallyUpdateTextsAndTooltips();
    }

    void ReallyUpdateTextsAndTooltips()
    {
        // This skips a button whose data has not been assigned yet, for example when the locale
        // changes before Initialize.
        if (buildingData != null)
        {
            text.text = buildingData.displayName;
            popupScript.title = buildingData.displayName;
            // The body is built in this order: output description, display description, the
            // optional shortcut line, then the cost string.
            popupScript.body = buildingData.outputDesc + buildingData.displayDesc + (showShortcutKeyTooltip ? "\n<color=yellow>" + LoadGeneralStrings.GetKey("Shortcut") + ": F" + (index + 1).ToString() + "</color>" : "") + buildingData.costString;
        }
    }

    /// <summary>
    /// Scans the saved list of type numbers and returns true as soon as one matches the given type.
    /// </summary>
    public static bool CheckIfShouldShowNewTag(BuildingType buildingType)
    {
        foreach (int item in Game.current.buildingTypesWithNewTag)
        {
            if ((BuildingType)item == buildingType)
            {
                return true;
            }
        }
        return false;
    }

    public void InitializeToolsButton()
    {
        isTools = true;

        if (index == -1)
            index = Toolbox.getIndex(name);

        // Tools are chosen by position: 0 is upgrade mode and 1 is delete mode, both showing their
        // configured keys; 2 is deck deletion and 3 is bulldoze. Any other position hides the
        // button and returns before the sprite lookup, so toolsSprites needs entries for 0 to 3
        // only.
        if (index == 0)
        {
            shortcutKeyText.text = SaveLoad.shortcutKeys.upgradeModeKey.ToString();
            popupScript.title = text.text = LoadMessageStrings.GetKey("Upgrade Mode");
            popupScript.body = LoadMessageStrings.GetKey("UpgradeModeTooltip") + "\n<color=yellow>" + LoadGeneralStrings.GetKey("Shortcut") + ": " + shortcutKeyText.text + "</color>";
        }
        else if (index == 1)
        {
            shortcutKeyText.text = SaveLoad.shortcutKeys.deleteModeKey.ToString();
            popupScript.title = text.text = LoadMessageStrings.GetKey("Delete Mode");
            popupScript.body = LoadMessageStrings.GetKey("DeleteModeTooltip") + "\n<color=yellow>" + LoadGeneralStrings.GetKey("Shortcut") + ": " + shortcutKeyText.text + "</color>";
        }
        else if (index == 2)
        {
            shortcutKeyText.text = "";
            popupScript.title = text.text = LoadMessageStrings.GetKey("Delete Deck Mode");
            popupScript.body = LoadMessageStrings.GetKey("DeleteDeckModeTooltip");
        }
        else if (index == 3)
        {
            shortcutKeyText.text = "";
            popupScript.title = text.text = LoadMessageStrings.GetKey("Bulldoze");
            popupScript.body = LoadMessageStrings.GetKey("BulldozeTooltip");
            // Bulldoze shows only offline.
            gameObject.SetActive(PhotonNetwork.OfflineMode);
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }
        // This makes tools 0 to 2 visible and keeps bulldoze visible only offline, matching the
        // earlier setting for position 3.
        gameObject.SetActive(index != 3 || PhotonNetwork.OfflineMode);

        icon.sprite = BuildingManager.instance.buildingButtons.toolsSprites[index];

        //update new tag and white flashing
        HideNewTagAndStopWhiteFlashing();
        resourceProducedIcon.gameObject.SetActive(false);

        isLocked = false;
        UpdateLockedUI();
    }

    void UpdateLockedUI()
    {
        // A locked button's icon is tinted near-black and partly transparent.
        icon.color = isLocked ? new Color(0f, 0f, 0f, 0.8f) : Color.white;
        //update image bg sprite
        if (BuildingManager.instance.buildingButtons.currentTab != -1)
            image.sprite = isLocked ? BuildingManager.instance.buildingButtons.greyButton : BuildingManager.instance.buildingButtons.sprites[BuildingManager.instance.buildingButtons.currentTab];
        //disable button if locked
        button.enabled = !isLocked;
        //if locked, show popup hint
        if (isLocked)
            popupScript.body = string.Format(LoadMessageStrings.GetKey("ResearchXToUnlock"), "<color=#00ffff>" + researchRequired.displayName + "</color>") + "\n<color=#9c9c9c>" + popupScript.body + "</color>";
    }

    public void ClickedButton()
    {
        if (isTools)
        {
            if (index == 0)
            {
                Toolbox.instance.buildMode.ToggleMode(BuildMode.BuildModeType.Upgrade);
            }
            else if (index == 1)
            {
                Toolbox.instance.buildMode.ToggleMode(BuildMode.BuildModeType.Delete);
            }
            else if (index == 2)
            {
                Toolbox.instance.buildMode.ToggleMode(BuildMode.BuildModeType.Delete_Decks);
            }
            else if (index == 3)
            {
                // Popup 13 asks for confirmation; the buildings are deleted only when the popup's
                // first button is pressed.
                PopupBox.instance.OpenPopup(13);
                PopupBox.instance.button0.onClick.AddListener(() => {
                    BuildingManager.instance.DeleteAllBuildings();
                });
            }
        }
        else
        {
            //if this building is already the one being built, cancel
            if (BuildingManager.instance.inBuildingMode && BuildingManager.instance.buildingToBuild != null
                && BuildingManager.instance.buildingToBuild.buildingType == buildingData.buildingType)
            {
                BuildingManager.instance.ExitBuildingMode();
            }
            else
            {
                // The checks run in order and each returns early: the build limit, then
                // multiplayer availability, then in Havendock only the first-time notifications,
                // the Town Hall hope requirement and the Town Hall prerequisite.
                if (BuildingManager.instance.HasHitBuildLimit(buildingData))
                    return;
                if (!PhotonNetwork.OfflineMode && buildingData.notAvailableInMultiplayer)
                {
                    MessageScript.instance.DisplayMessageWithKey("Not available in multiplayer");
                    return;
                }
                //if se this building for the first time
                if (Game.isHavendock)
                {
                    if (buildingType == BuildingType.Pump)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Pump);
                    else if (buildingType == BuildingType.Farm)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Farm);
                    else if (buildingType == BuildingType.Cookhouse || buildingType == BuildingType.Dining_Table)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Cookhouse);
                    else if (buildingType == BuildingType.Smelter)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Smelter);
                    else if (buildingType == BuildingType.Water_Tank)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Water_Tank);
                    else if (buildingType == BuildingType.Coral_Reef || buildingType == BuildingType.Aquarium || buildingType == BuildingType.Clownfish_Feeder || buildingType == BuildingType.Anemone)
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen((int)MLNotificaiton.Aquarium);
                    else if (buildingType == BuildingType.Town_Hall)
                    {
                        // Example: with hope at 60 and developer mode off, popup 48 shows "75" and
                        // the building name. Its button opens menu tab 5 with the hope tutorial,
                        // and nothing is selected.
                        if (Game.current.hope < 75 && !Game.current.developerMode)
                        {
                            PopupBox.instance.OpenPopup(48, new string[] { 75.ToString(), buildingData.displayName });
                            PopupBox.instance.button0.onClick.AddListener(() => {
                                CivilizationPanel.ShowHopeTutorial = true;
                                Toolbox.instance.menuPanelContainer.SelectTab(5);
                            });
                            return;
                        }
                    }
                    if (buildingData.townHallRequired)
                    {
                        if (BuildingManager.instance.GetBuildingCount(BuildingType.Town_Hall) == 0)
                        {
                            MessageScript.instance.DisplayMessageWithKey("Build a Town Hall first.");
                            return;
                        }
                    }
                }

                //submarine special case
                bool successfullyBought = true;
                // The submarine never enters building mode. The first click builds it if
                // finalItemCosts are affordable, and later clicks move the player between land and
                // sea.
                if (buildingType == BuildingType.Submarine)
                {
                    if (!Toolbox.instance.underwater.submarine.activeSelf)
                    {
                        //buy submarine parts first
                        if (Inventory.instance.CheckIfEnoughItems(buildingData.finalItemCosts))
                        {
                            Toolbox.instance.underwater.BuildSubmarineForFirstTime();
                        }
                        else
                        {
                            successfullyBought = false;
                        }
                    }
                    else
                    {
                        Toolbox.instance.underwater.TeleportBetweenLandAndSea();
                    }
                }
                else
                {
                    selectButton();
                }
                // The tag is cleared and the type removed from the saved list only when the click
                // went through, so an unaffordable submarine keeps its tag.
                if (successfullyBought)
                {
                    //update new tag and white flashing
                    HideNewTagAndStopWhiteFlashing();
                    Game.current.buildingTypesWithNewTag.Remove((int)buildingType);
                }
            }
        }
    }

    public void ShowNewTagAndStartWhiteFlashing()
    {
        newTag.SetActive(true);
        whiteFlashAnimator.enabled = whiteFlashImage.enabled = true;
    }

    void HideNewTagAndStopWhiteFlashing()
    {
        newTag.SetActive(false);
        whiteFlashAnimator.enabled = whiteFlashImage.enabled = false;
    }

    public void selectButton()
    {
        // Every child of the parent must carry a BuildingButton for the loop below. That loop
        // enables only this sibling and gives only it the glow, while this line re-enables this
        // component.
        enabled = true;

        BuildingManager.instance.buildingToBuild = buildingData;
        BuildingManager.instance.enterBuildingMode();

        foreach (Transform button in transform.parent)
        {
            BuildingButton buildingButton = button.GetComponent<BuildingButton>();
            buildingButton.glow.SetActive(button.gameObject == gameObject);
            buildingButton.enabled = button.gameObject == gameObject;
        }
    }
}
