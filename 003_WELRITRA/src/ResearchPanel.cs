/*
 * Drives the research tree window: it colors each research button by state and, for the selected
 * button, shows its title, description, costs, progress bar, unlockable buildings and start-button
 * label. Initialize must run before select, because select uses the building icon list and cost
 * display that Initialize collects. Clicking the start button runs ClickedResearchButton, which
 * passes a series of gates and then TryToStartResearch. That method checks the item costs and then
 * either starts research locally or sends a multiplayer event. When the research manager reports a
 * completion, the panel unlocks that button, recolors all buttons and reselects the current one to
 * refresh its text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using Photon.Pun;
using Photon;

public class ResearchPanel : MonoBehaviour
{
    /// <summary>
    /// Read through Toolbox on every access rather than cached, so the panel always talks to
    /// whichever manager Toolbox holds at that moment.
    /// </summary>
    public ResearchManager researchManager
    {
        get { return Toolbox.instance.researchManager; }
    }

    /// <summary>
    /// Array position is treated as the research index: UpdateUIAfterResearchCompleted indexes this
    /// array with a completed research number, so the order must match the research indices.
    /// </summary>
    public ResearchButton[] researchButtons;
    public TMP_InputField inputField;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descText;  
    public BarScript researchBar;
    public DisplayCosts displayCosts;
    public Mask mask;

    public Button startReseachButton;
    public TextMeshProUGUI researchBtnText;

    public Transform unlockableIconsGroup;
    public Transform unlockedIconsGroup;

    public Button instantResearchCheatButton;
    public Button unresearchCheatButton;

    public RectTransform selectionGlow;

    public ResearchButton selectedResearchButton { get; private set; }

    public Button helpButton;

    [Header("Button Alignment")]
    public int iconSize = 80;
    public int branchLength = 50;
    /// <summary>
    /// With the defaults this is 80 + 50 = 130, the spacing used to shift buttons by one slot in
    /// Initialize.
    /// </summary>
    public int positionInterval { get { return iconSize + branchLength; } }

    /// <summary>
    /// Collected in Initialize including inactive children; select hides all of them and then
    /// refills one slot per unlocked building.
    /// </summary>
    private BuildingIcon[] unlockableIcons;
    private BuildingIcon[] unlockedIcons;

    [Header("RP Panel")]
    public GameObject rpPanel;
    public TextMeshProUGUI researchPointsText;
    /// <summary>
    /// Starts true so the first select removes the title's localization component once and later
    /// calls skip the Destroy.
    /// </summary>
    private bool hasLocalizeStringEventComponentOnTitleText = true;

    //WINDOW SHOWING / HIDING
    public bool isOpen
    {
        // Reflects only this panel's own active flag, not whether any parent is active.
        get { return gameObject.activeSelf; }
    }

    public bool isResearchingSomething
    {
        // A current research value of -1 marks that nothing is being researched.
        get { return Game.current.currentResearch != -1; }
    }

    private ResearchData currentResearchData
    {
        get { return Toolbox.instance.researchManager.currentResearchData; }
    }

    /// <summary>
    /// Initialize the reseach dialogue panel
    /// </summary>
    public void Initialize()
    {
        // Buttons are initialized first because the coloring pass below reads their maxed and
        // prerequisite state.
        foreach (ResearchButton rb in researchButtons)
        {
            rb.Initialize();
        }

        // Replaces any inspector-assigned cost display with the component on this same object.
        displayCosts = GetComponent<DisplayCosts>();

        // The start and developer buttons stay hidden until select shows them for a chosen
        // research.
        startReseachButton.gameObject.SetActive(false);
        instantResearchCheatButton.gameObject.SetActive(false);
        unresearchCheatButton.gameObject.SetActive(false);

        updateWholePanelGreyscaleIcons();

        // The true argument includes inactive icons, since every slot starts hidden and is only
        // shown when filled.
        unlockableIcons = unlockableIconsGroup.GetComponentsInChildren<BuildingIcon>(true);

        // Moving the glow and then the bar to the end of the sibling list draws them over the
        // buttons, with the bar drawn on top of the glow.
        selectionGlow.transform.SetAsLastSibling();
        researchBar.transform.SetAsLastSibling();

        UpdateResearchPointsText();

        mask.enabled = true;

        // The glow is 50 units larger on each axis than the first button, for example an 80 x 80
        // button gives a 130 x 130 glow; this needs at least one button in the array.
        selectionGlow.sizeDelta = researchButtons[0].GetComponent<RectTransform>().sizeDelta + new Vector2(50, 50);

        // In the free version the tree is rearranged: the climate change buttons in the enum range
        // ClimateChange3 to ClimateChange7 move up by one slot, the mirror terraforming branch is
        // hidden, and the Tesla power branch is lengthened by two slots (260 units with the
        // defaults).
        if (Game.isFreeVers)
        {
            foreach (ResearchButton rb in researchButtons)
            {
                // The range test relies on enum order, so any research type declared between
                // ClimateChange3 and ClimateChange7 is moved too.
                if (rb.data.researchType >= ResearchType.ClimateChange3 && rb.data.researchType <= ResearchType.ClimateChange7)
                {
                    rb.transform.position -= new Vector3(0, positionInterval, 0);
                }

                if (rb.data.researchType == ResearchType.ClimateChange_MirrorTerraforming)
                {
                    rb.rightBranch.gameObject.SetActive(false);
                }

                if (rb.data.researchType == ResearchType.TeslaPower)
                {
                    rb.rightBranch.rectTransform.sizeDelta += new Vector2(positionInterval * 2, 0);
                }
            }
        }
    }

    //AWAKE

    //Awake is called when an enabled script instance is being loaded. In Awake you should set up any references between scripts.
    private void Awake()
    {
        // The help button's tooltip text is set once here from a localized message key.
        helpButton.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Opens the Wikia to find out how to get this item.");
    }
    // START is only executed when the script is enabled

    // Use this for initialization
    private void Start()
    {
        helpButton.onClick.AddListener(() =>
        {
            ClickedHelpButton();
        });

        // Completion events from the research manager refresh the buttons and the selected
        // research's details.
        researchManager.onResearchCompleted += UpdateUIAfterResearchCompleted;

        // The search field is registered with the shared input field manager.
        Toolbox.instance.inputFieldManager.AddInputField(inputField);
    }
    /// <summary>
    /// Maxed buttons turn cyan, researchable ones with prerequisites met turn white, and all others
    /// turn red; maxed takes priority over the other two checks.
    /// </summary>
    public void updateWholePanelGreyscaleIcons()
    {
        foreach (ResearchButton rb in researchButtons)
        {
            if (rb.isMaxed)
            {
                rb.SetCyan();
            }
            else if (rb.checkIfResearchableAndMetPrerequisites())
            {
                rb.SetWhite();
            }
            else
            {
                rb.SetRed();
            }
        }
    }

    private void Update()
    {
        // The bar shows the selected button's own stored progress, scaled to 0 to 100; a maxed
        // research is pinned at full.
        if (selectedResearchButton != null)
        {
            if (selectedResearchButton.isMaxed)
            {
                researchBar.setValues(1d * 100d, 100);
            }
            else
            {
                researchBar.setValues((double)(Game.current.researchProgress[selectedResearchButton.index] * 100f), 100);
            }
        }

        if(isResearchingSomething)
        {
            if (selectedResearchButton != null && selectedResearchButton.researchState == ResearchState.InProgress)
            {
                // Long research (over 1800 seconds) shows one decimal so the label still visibly
                // moves; for example a progress of 0.4567 reads 45.7% here and 45% in the floored
                // branch below.
                if (currentResearchData.finalDuration > 1800)
                {
                    // The percentage comes from the current research's index, not the selected
                    // button's, but this code only runs when the selected button is the one in
                    // progress.
                    researchBtnText.text = LoadMessageStrings.GetKey("Researching") + "\n" + (Game.current.researchProgress[currentResearchData.index] * 100f).ToString("F1") + "%";
                }
                else
                {
                    researchBtnText.text = LoadMessageStrings.GetKey("Researching") + "\n" + Mathf.Floor(Game.current.researchProgress[currentResearchData.index] * 100f) + "%";
                }
            }
        }
    }

    public void ClickedInstantlyCompleteResearchCheatButton()
    {
        // Completes the selected research immediately through the manager and shows an unlocalized
        // confirmation; the button is only shown in developer mode.
        Toolbox.instance.researchManager.InstantlyResearch(selectedResearchButton.data.researchType);

        MessageScript.instance.displayMessageDirectly("Cheat: Unlocked " + selectedResearchButton.data.displayName);
    }

    void Reselect()
    {
        select(selectedResearchButton);
    }

    public void Unresearch ()
    {
        // Only researches with at least one level are reverted, so a level 0 research is left
        // alone.
        if (selectedResearchButton != null && Game.current.researchLevels[selectedResearchButton.index] > 0)
        {
            researchManager.Unresearch(selectedResearchButton.data.researchType);
        }
    }

    public void ClickedHelpButton()
    {
        // Opens the guidebook entry for the selected research's cost type; select only shows the
        // help button when the research has exactly one cost entry.
        Toolbox.instance.guidebook.DisplayWikiaItem(selectedResearchButton.data.costType);
    }

    public ResearchButton getButton(ResearchType type)
    {
        // Linear search that returns the first button whose research type matches, or null when
        // none does.
        foreach (ResearchButton button in researchButtons)
        {
            if (button.data.researchType == type)
            {
                return button;
            }
        }
        return null;
    }

    //Need to unlock all of its dependencies to unlock the researchType (researchType can be unlocked and discovered, but not in researchible except for debug mode)
    public bool CheckIfHasUnlockedAccessToResearch (ResearchType researchType)
    {
        // Access means the button is not locked; an unknown type logs an error and counts as no
        // access.
        foreach (ResearchButton button in researchButtons)
        {
            if (button.data.researchType == researchType)
            {
                return !button.isLocked;
            }
        }
        Debug.LogError(researchType.ToString() + " doesn't exist");
        return false;
    }

    /// <summary>
    /// Try to start the selected research
    /// </summary>
    public void ClickedResearchButton()
    {
        // The gates run in order and each one returns early: nothing selected, no access, button
        // not interactable, already maxed, multiplayer-only limits, demo limits, locked state,
        // experimental-only research and web-locked research. Only after all of them does the ad
        // prompt or a direct start happen.
        if (selectedResearchButton == null)
            return;
        // The duration is read up front because the ad prompt below shows it and only appears for
        // research of 60 seconds or more.
        var time = selectedResearchButton.data.finalDuration;
        if (!CheckIfHasUnlockedAccessToResearch(selectedResearchButton.data.researchType))
            return;
        if (!startReseachButton.interactable)
            return;
        if (selectedResearchButton.isMaxed)
            return;

        // Single-player-only research is refused whenever the session is not in offline mode.
        if (!PhotonNetwork.OfflineMode && selectedResearchButton.data.isSinglePlayerOnly)
        {
            MessageScript.instance.DisplayMessageWithKey("Not available in multiplayer", "", "");
            return;
        }

        if (Main.instance.gameData.isSteamDemo && !selectedResearchButton.data.isSteamDemo) //! steam related
        {
            PopupBox.instance.OpenPopup((int)LoadNoSpaceStrings.Type.ResearchNotAvailableInDemoBody);
            return;
        }

        // Shows the start button's tooltip text as a message, which select has set to the missing
        // prerequisite or the cost.
        if (!startReseachButton.interactable || selectedResearchButton.isLocked)
        {
            MessageScript.instance.displayMessageDirectly(startReseachButton.GetComponent<PopupScript>().body);
            return;
        }

        if (!Main.instance.gameData.IsSteamExperimental && selectedResearchButton.data.isSteamExperimental) //! steam related
        {
            PopupBox.instance.OpenPopup(LoadDialogStrings.GetKey("dialog122_msg"), "", LoadGeneralStrings.GetKey("Okay"), "");
            return;
        }

        if (Game.isFreeVers && selectedResearchButton.data.isLockedOnWeb)
        {
            PopupBox.instance.OpenPopupDirectly("Oops, this research is only available on the paid version on Steam.\n\nIf you're interested, wishlist the game and join the Discord for updates!", "", "Not now", "", "Purchase", 1f, null, null);
            PopupBox.instance.button2.onClick.AddListener(() => {
                OpenURL.OpenURLStatic("steam://store/STEAM_APP_ID");
            });
            return;
        }

        // When ads are available, the popup's Yes button starts the research and, only if that
        // succeeds, requests a rewarded ad whose callbacks shorten the remaining time; No starts
        // the research without an ad.
        if (AdButton.CanShowAds && time >= 60)
        {
            PopupBox.instance.OpenPopupDirectly($"This research takes <color=yellow>{time} seconds</color> to complete.\nBut you can watch an ad to make time fly faster and <color=yellow>instantly unlock this research</color>!", "Watch Ad?", "Yes", "No");
            PopupBox.instance.button0.onClick.AddListener(() =>
            {
                if (TryToStartResearch())
                    CrazyGames.CrazyAds.Instance.beginAdBreakRewarded(successCallback, errorCallback);
            });
            PopupBox.instance.button1.onClick.AddListener(() =>
            {
                TryToStartResearch();
            });
        }
        else
            TryToStartResearch();

    }


    bool TryToStartResearch()
    {
        // The research index comes from the button's data and is what StartResearching passes on.
        int index = selectedResearchButton.data.index;
        bool success = false;

        // Research marked coming soon is refused with a popup before any cost or progress check.
        if (selectedResearchButton.data.IsComingSoon)
        {
            success = false;
            PopupBox.instance.OpenPopup(LoadMessageStrings.GetKey("Coming soon."), "", LoadGeneralStrings.GetKey("Okay"), "");
            return success;
        }

        // Research already in progress succeeds without a cost check, which lets paused research
        // resume.
        if (Game.current.researchInProgress[index])
        {
            success = true;
        }
        else if (selectedResearchButton.data.researchType == ResearchType.Lighthouse && !Game.current.fixedLighthouse)
        {
            // The Lighthouse research first requires the monument to be repaired.
            PopupBox.instance.OpenPopup((int)LoadCouldNotFinishStrings.Type.RepairMonumentT12);
            success = false;
        }
        else if (Inventory.instance.CheckIfEnoughItems(selectedResearchButton.data.finalCosts, true))
        {
            // Success here depends on the inventory cost check; the second argument is passed as
            // true.
            success = true;
        }
        else if (selectedResearchButton.data.researchType == ResearchType.Prelude && Inventory.instance.getItemCount(ItemType.Biodiesel) >= 2)
        {
            // For Prelude, when costs fall short but at least 2 Biodiesel are held, a hint popup
            // with the cost amount and related item and building names appears, and the start
            // still fails.
            var amount = selectedResearchButton.data.finalCost;
            PopupBox.instance.OpenPopup((int)LoadCouldNotFinishStrings.Type.T17, new string[] { amount.ToString(), Item.GetNameAndSprite(ItemType.Biodiesel), Item.GetNameAndSprite(ItemType.Crude), BuildingManager.instance.GetBuildingData(BuildingType.Distiller).displayName });
            success = false;
        }

        // If no branch above set success, the start is refused without another popup from this
        // method.
        if(success)
        {
            StartResearching(index);
        }
        
        return success;
    }


    private void successCallback()
    {
        PopupBox.instance.OpenPopup("The Ad must have been pretty long because your research has already completed itself!", "", "Okay", "");
        // Both ad callbacks set elapsed time to 0.1 seconds short of the duration, leaving the
        // research just before completion.
        researchManager.elapsed = researchManager.duration - 0.1f;
    }

    private void errorCallback()
    {
        PopupBox.instance.OpenPopup("The Ad failed to load, but due to an exploit in spacetime, your research completed itself anyway!", "", "Okay", "");
        researchManager.elapsed = researchManager.duration - 0.1f;
    }

    void StartResearching(int index)
    {
        // The Prelude warning is shown every time Prelude is started, before the start request is
        // sent.
        if (index == (int)ResearchType.Prelude)
        {
            PopupBox.instance.OpenPopup((int)LoadMiscStrings.Type.PreludeRewardWarning);
        }

        // Offline play starts research directly with the save file name; online play sends an
        // event tagged with the player's nickname instead.
        if (PhotonNetwork.OfflineMode)
        {
            researchManager.StartResearch(index, Game.current.savefileName);
        }
        else
        {
            MultiplayerEvents.instance.startResearch(index, PhotonNetwork.NickName);
        }
    }

    private void UpdateUIAfterResearchCompleted (int researchToComplete)
    {
        // Completed indices beyond the button array are skipped so the unlock call cannot go out
        // of range, but the recoloring and reselect still run.
        if (researchToComplete < researchButtons.Length)
		{
            researchButtons[researchToComplete].unlock();
        }

        updateWholePanelGreyscaleIcons();

        // Reselecting rebuilds the selected button's text and costs so they show the new level or
        // state.
        if (selectedResearchButton != null)
        {
            select(selectedResearchButton);
        }
    }

    public void UpdateResearchPointsText ()
    {
        // The points panel is visible only while the research point total is above zero.
        rpPanel.SetActive(Game.current.researchPoints > 0);
        researchPointsText.text = Game.ConvertToString(Game.current.researchPoints, true);
    }

    public void select(ResearchButton rb)
    {
        selectedResearchButton = rb;
        startReseachButton.gameObject.SetActive(true);
        // Developer buttons follow the developer mode flag each time a research is selected.
        instantResearchCheatButton.gameObject.SetActive(Game.current.developerMode);
        unresearchCheatButton.gameObject.SetActive(Game.current.developerMode);

        string titleString = rb.data.displayName; //returns display name directly
        // Multi-level research shows its level in the title, for example level 2 of 5 gives " (Lv
        // 2 / 5)".
        if (rb.data.maxLevel > 1)
        {
            titleString += $" (Lv {rb.level} / {rb.data.maxLevel})";
        }

        titleText.text = titleString;
        descText.text = rb.data.displayDesc;

        // The title's localization component is destroyed so it no longer drives the title text,
        // which is now set directly from the research data.
        if (hasLocalizeStringEventComponentOnTitleText)
        {
            Destroy(titleText.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>());
            hasLocalizeStringEventComponentOnTitleText = false;
        }

        // Mirror is excluded from the multi-level note even when its maximum level is above 1.
        if (rb.data.maxLevel > 1 && rb.data.researchType != ResearchType.Mirror)
        {
            descText.text += "\n" + LoadResearchStrings.GetKey("Can be researched multiple times.");
        }

        // Only the first matching availability note is appended: web lock in the free version,
        // then demo limits, then experimental-only research.
        if (Game.isFreeVers && selectedResearchButton.data.isLockedOnWeb)
        {
            descText.text += "\n<color=orange>" + LoadMessageStrings.GetKey("Only available in paid version.");
        }
        else if(Main.instance.gameData.isSteamDemo && !selectedResearchButton.data.isSteamDemo)
        {
            descText.text += "\n<color=orange>" + LoadMessageStrings.GetKey("Only available in paid version.");
        }        
        else if (!Main.instance.gameData.IsSteamExperimental && selectedResearchButton.data.isSteamExperimental)
        {
            descText.text += "\n<color=orange>" + LoadDialogStrings.GetKey("dialog122_msg");
        }

        if (rb.data.IsComingSoon)
        {
            // The coming soon tag is put in front of the description so it appears above
            // everything else.
            descText.text = "<color=orange>[" + LoadMessageStrings.GetKey("Coming soon.") + "]</color>\n" + descText.text;
        }

        researchBar.gameObject.SetActive(true);

        // Locked research with prerequisites names only the first prerequisite in the tooltip.
        if (rb.data.prerequisites.Length > 0 && rb.isLocked)
        {
            ResearchData prereq = rb.data.prerequisites[0];
            startReseachButton.GetComponent<PopupScript>().body = string.Format(LoadMessageStrings.GetKey("RequiresResearchToUnlock"), "<color=yellow>" + prereq.displayName + "</color>");
        }
        else if (rb.researchState == ResearchState.NotStarted)
        {
            // Research that has not started shows its cost string and duration in seconds.
            startReseachButton.GetComponent<PopupScript>().body = LoadGeneralStrings.GetKey("Cost") + " <color=yellow>" + rb.data.costString + "</color>\n" + rb.data.finalDuration.ToString() + "s";
        }
        else
        {
            startReseachButton.GetComponent<PopupScript>().body = "";
        }

        // The start button component stays disabled unless the state below is resumable or is not
        // started and researchable.
        startReseachButton.enabled = false;
        int level = researchManager.GetResearchLevel(rb.data.researchType);
        switch (rb.researchState)
        {
            case ResearchState.Finished:
                if (rb.data.maxLevel > 1)
                {
                    researchBtnText.text = LoadMessageStrings.GetKey("Research Maxed");
                }
                else
                {
                    researchBtnText.text = LoadMessageStrings.GetKey("Researched");
                }
                break;
            // While in progress, Update overwrites this label each frame with the percentage.
            case ResearchState.InProgress:
                researchBtnText.text = LoadMessageStrings.GetKey("Researching");
                break;
            case ResearchState.StartedButNotInProgress:
                researchBtnText.text = LoadMessageStrings.GetKey("Continue research");
                startReseachButton.enabled = true;
                break;
            case ResearchState.NotStarted:
                if (rb.checkIfResearchableAndMetPrerequisites())
                {
                    startReseachButton.enabled = true;

                    researchBtnText.text = LoadGeneralStrings.GetKey("Research") + "\n" + "<sprite name=Time> " + rb.data.finalDuration.ToString() + "s";
                }
                else
                {
                    researchBtnText.text = LoadMessageStrings.GetKey("Locked");
                }
                break;
        }

        // Every icon slot is hidden first so icons left from the previous selection do not remain.
        for (int i = 0; i < unlockableIcons.Length; i++)
        {
            unlockableIcons[i].gameObject.SetActive(false);
        }
        if (rb.data.showUnlockedBuildings) //leave non-related researches off now
        {
            int successfullyAddedCount = 0;

            // Each unlocked building is matched against the building manager's list, and each
            // match fills the next free icon slot in order.
            foreach (BuildingData bd in rb.data.BuildingsUnlocked)
            {
                foreach (BuildingData bm in Toolbox.instance.buildingManager.buildingDatas)
                {
                    if (bm == bd)
                    {
                        // Once the slots run out, further matches log an error with the count
                        // needed instead of filling an icon.
                        if (unlockableIcons.Length > successfullyAddedCount)
                        {
                            unlockableIcons[successfullyAddedCount].Initialize(bd);
                        }
                        else
                        {
                            Debug.LogError("ResearchManager.cs: Not enough unlockableIcons in bottom of research panel!\nNeed: " + rb.data.BuildingsUnlocked.Length);
                        }
                        successfullyAddedCount++;
                    }
                }
            }
        }

        // The help button is shown only when the research has exactly one cost entry.
        helpButton.gameObject.SetActive(rb.data.finalCosts.Length == 1);

        selectionGlow.gameObject.SetActive(true);
        selectionGlow.transform.localPosition = rb.GetComponent<RectTransform>().localPosition;

        displayCosts.UpdateCostsUI(rb.data.finalCosts);
        // For any state other than NotStarted, the costs are shown as completed.
        if (rb.researchState != ResearchState.NotStarted)
        {
            displayCosts.SetCostsCompleted();
        }

        // The progress bar sits 40 units below the selected button.
        researchBar.transform.localPosition = rb.GetComponent<RectTransform>().localPosition + new Vector3(0, -40, 0);
    }

    //WINDOWS SHOWING

    /// <summary>
    /// Open the research panel
    /// </summary>
    public void open()
    {
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Close the research panel
	/// </summary>
	public void close()
    {
        // Closing while using a workshop stops that building's interaction for everyone.
        if(Toolbox.instance.player.character.interactedBuilding != null && Toolbox.instance.player.character.interactedBuilding.buildingType == BuildingType.Workshop)
        {
            Toolbox.instance.player.character.interactedBuilding.stopInteractingEveryone();
        }
        gameObject.SetActive(false);
	}

    private void OnDisable()
    {
        // The camera is reset only when a Toolbox instance exists and its camera index is 5.
        if (Toolbox.instance && Toolbox.instance.currentCam == 5)
        {
            Toolbox.instance.resetCamera();
        }
    }
}
