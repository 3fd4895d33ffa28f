/*
 * Runs the build menu: a row of tab buttons, each mapped to a list of building types, and one
 * shared group of building buttons that is refilled whenever a tab opens. GetButtonOrder is the
 * one place that defines each tab's contents. Initialize uses it to stamp every building's tab
 * number, and selectTab, GetTabSpriteOf and the new-game tagging in Start read it again.
 * currentTab holds the open tab, or -1 when none is open; selectTab toggles it, applies research
 * locks and shows or hides the group. Number keys pick among visible tabs in the order set by
 * UpdateButtonsVisibility, and F1 to F9 click the first nine building buttons.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuildingButtons : MonoBehaviour
{
    /// <summary>
    /// Parent of the building buttons; its active state is what isOpen reports and what selectTab
    /// turns on and off.
    /// </summary>
    public GameObject buildingButtonsGroup;

    /// <summary>
    /// The button slots are reused for every tab. selectTab fills them in array order with the
    /// tab's building types, and Initialize replaces whatever the inspector held.
    /// </summary>
    public BuildingButton[] buildingButtons;

    /// <summary>
    /// Tab buttons in child order. The array position drives the shortcut numbering and the lock
    /// rule for position 0, while each button's index field is the tab number passed to
    /// GetButtonOrder.
    /// </summary>
    public BaseButton[] tabButtons;

    /// <summary>
    /// Indexed by tab number, both through tabButton.index in updateButtonColours and through the
    /// loop index in GetTabSpriteOf, so it needs an entry for every tab.
    /// </summary>
    public Sprite[] sprites;

    public Sprite[] toolsSprites;

    /// <summary>
    /// Shown in place of the tab sprite while the tab's research requirement is unmet.
    /// </summary>
    public Sprite greyButton;

    [Tooltip("Shows all tabs in the UI")]
    public bool showAllTabs;

    /// <summary>
    /// Gates the 1–9 and 0 tab shortcuts in Update; ReadOnly only stops editing in the inspector,
    /// so other code can still turn it off.
    /// </summary>
    [ReadOnly]
    public bool allowShortcutKeys = true;

    [ReadOnly]
    public bool allowF1toF10keys = true;

    /// <summary>
    /// -1 means no tab is open; any other value is the tab number last opened by selectTab.
    /// </summary>
    public int currentTab = -1;

    /// <summary>
    /// These tab numbers match the branches of GetButtonOrder that compare against them by name.
    /// </summary>
    public const int UNDERWATER_TAB = 7;

    public const int BIRD_ISLAND_TAB  = 10;

    public const int COW_ISLAND_TAB = 11;

    public const int ASTRO_ISLAND_TAB = 16;

    public const int COLORED_DECKS_TAB = 18;

    public const int WIZARD_ISLAND_TAB = 19;

    public const int FISHING_VILLAGE_TAB = 21;

    public const int MARINE_LIFE_TAB = 26;

    [Header("Tutorial")]
    public GameObject specialTabGlow;

    /// <summary>
    /// True while a tab's buttons are on screen, since selectTab activates the group only when
    /// currentTab is not -1.
    /// </summary>
    public bool isOpen { get { return buildingButtonsGroup.activeSelf; } }

    /// <summary>
    /// Must run before the other methods that walk tabButtons or buildingButtons, because it fills
    /// both arrays, including inactive children.
    /// </summary>
    public void Initialize()
    {
        // Passing true includes inactive buttons, which matters because selectTab hides the unused
        // slots.
        buildingButtons = buildingButtonsGroup.GetComponentsInChildren<BuildingButton>(true);

        tabButtons = GetComponentsInChildren<BaseButton>(true);

        // Walking from the last tab down to tab 0 means that, for a type listed in several tabs,
        // the lowest tab number is written last and wins. Deck appears in tabs 1, 2, 4 and others,
        // so it ends with tab 1, the same tab GetTabSpriteOf finds for it.
        for (int i = tabButtons.Length - 1; i >= 0; i--)
        {
            foreach (BuildingType buildingType in GetButtonOrder(i))
            {
                // Save custom BuildingData
                BuildingData buildingData = BuildingManager.instance.GetBuildingData(buildingType);
                // Tab contents depend on the game-data flags at this moment, so a building only
                // added under a flag gets its tab recorded only if that flag is already set.
                // Calling GetButtonOrder(0) here also triggers the tab-0 notification check.
                buildingData.tab = i;
            }
        }
    }

    /// <summary>
    /// The order matters: visibility and shortcut numbers first, then lock sprites, then
    /// selectTab(-1). With currentTab already -1, that call takes the deselect path, hides the
    /// group and deactivates every building button, because GetButtonOrder(-1) returns an empty
    /// list.
    /// </summary>
    private void Start()
    {
        // Ensure buttons active state is correct
        UpdateButtonsVisibility();

        updateButtonColours();

        selectTab(-1);

        // Only on a brand-new Havendock save, with no days survived, the day timer at its start
        // and no building yet tagged as new. After this runs the collection is no longer empty, so
        // the block does not repeat.
        if (Game.current.daysSurvived == 0 && Game.current.dayTimer <= 0.01f && Game.current.buildingTypesWithNewTag.Count == 0 && Game.isHavendock)
        {
            for (int i = 0; i < 6; i++)
            {
                // Of the first six tabs, only 1 to 4 have their unlocked buildings tagged as new;
                // the general tab 0 and special tab 5 are left out.
                if (i == 0 || i == 5)
                    continue;

                foreach (BuildingType buildingType in GetButtonOrder(i))
                {
                    // Unlocked? Add the building to the new building list
                    if (!Toolbox.instance.researchManager.CheckIfBuildingLocked(buildingType))
                    {
                        Game.current.buildingTypesWithNewTag.Add((int)buildingType);
                    }
                }
            }
        }

        ShowOrHideSubmarineButtonGlow();
    }

    /// <summary>
    /// Tags a building type as new and flashes its buttons only while fewer than requiredBuildings
    /// exist. For example, with the default of 1 and none built, 0 &lt; 1, so it is tagged.
    /// </summary>
    public void AddNewFlashingBuildingButtonIfNotYetBuilt(BuildingType buildingType, int requiredBuildings = 1)
    {
        // Decks are counted with the deck counter and every other type with the general building
        // counter.
        int islandCount = buildingType == BuildingType.Deck ? Toolbox.instance.buildingManager.GetDeckCount(buildingType) : Toolbox.instance.buildingManager.GetBuildingCount(buildingType);

        if (islandCount < requiredBuildings)
        {
            Game.current.buildingTypesWithNewTag.Add((int)buildingType);

            // Only buttons currently showing this type flash, so the flash affects whichever tab
            // is loaded into the slots right now.
            foreach (BuildingButton button in buildingButtons)
            {
                if (button.buildingType == buildingType)
                {
                    button.ShowNewTagAndStartWhiteFlashing();
                }
            }
        }
    }

    /// <summary>
    /// The glow stays on from the moment Deck_3 is researched until a submarine has been built.
    /// </summary>
    public void ShowOrHideSubmarineButtonGlow()
    {
        specialTabGlow.SetActive(!Game.current.hasBuiltSubmarine && Game.current.CheckIfHasResearched(ResearchType.Deck_3));
    }

    /// <summary>
    /// Reads keyboard shortcuts each frame. Both loops map a key to a visible position rather than
    /// to a tab number or building type.
    /// </summary>
    void Update()
    {
        if (allowShortcutKeys) // Keep this since the game throws hundreds of warnings otherwise
        {
            // Keys 1 to 9 select the first to ninth visible tabs (positions 0–8), and key 0
            // selects the tenth. Visible tabs beyond the tenth get no number-key shortcut here.
            for (int i = 1; i <= 9; i++)
            {
                if (Input.GetKeyDown(i.ToString()))
                {
                    SelectActiveTab(i - 1);
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                SelectActiveTab(9);
            }
        }

        if (Game.allowF1ToF12 && allowF1toF10keys) // Keep this since the game throws hundreds of warnings otherwise
        {
            // The loop stops at i = 9, so only F1 to F9 are handled. It indexes buildingButtons[0]
            // to [8], so the group needs at least nine slots.
            for (int i = 1; i < 10; i++)
            {
                // Hidden slots and slots whose Button component is disabled are skipped, and those
                // checks come before the key test.
                if (buildingButtons[i - 1].transform.gameObject.activeSelf && buildingButtons[i - 1].button.enabled && Input.GetKeyDown("f" + i.ToString()))
                {
                    buildingButtons[i - 1].ClickedButton();
                }
            }
        }
    }

    /// <summary>
    /// Returns the sprite of the lowest-numbered tab whose list contains the type, matching the tab
    /// Initialize stores in BuildingData.
    /// </summary>
    public Sprite GetTabSpriteOf(BuildingType type)
    {
        // Get the tab of a buildingtype
        for (int i = 0; i < tabButtons.Length; i++)
        {
            // This rebuilds each tab's list in turn, so flag-dependent entries are found only if
            // their flag is currently set, and tab 0 may raise its notification.
            foreach (BuildingType buildingType in GetButtonOrder(i))
            {
                if (buildingType == type)
                {
                    return sprites[i];
                }
            }
        }

        // A type found in no tab falls back to tab 0's sprite.
        return sprites[0]; // It'll return the DefaultMode sprite if can't find it
    }

    /// <summary>
    /// Linear scan that returns true on the first match and false for an empty array.
    /// </summary>
    private bool CheckIfArrayContainsIslandType(IslandType[] array, IslandType islandType)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == islandType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Refreshes which tabs are shown, then renumbers the visible ones with consecutive shortcut
    /// keys in array order. If positions 0 and 1 are visible, 2 is hidden and 3 is visible, they
    /// get 1, 2 and 3, which is the same counting SelectActiveTab uses.
    /// </summary>
    public void UpdateButtonsVisibility()
    {
        // Update and assign a key code for every tabButton
        foreach (BaseButton button in tabButtons)
        {
            // Every tab decides its own visibility first, so the numbering below sees the final
            // active states.
            button.UpdateActiveSelf();
        }

        // Assign keycodes
        int keycode = 1;
        foreach (BaseButton button in tabButtons)
        {
            if (button.gameObject.activeSelf)
            {
                button.UpdateShortcutKeyText(keycode);
                keycode++;
            }
        }

        // Close the building buttons
        buildingButtonsGroup.SetActive(false);
    }

    /// <summary>
    /// Locks and greys out tabs whose research is unmet; outside Havendock every tab counts as
    /// unlocked.
    /// </summary>
    public void updateButtonColours()
    {
        int i = 0;

        foreach (BaseButton tabButton in tabButtons)
        {
            // Met when not in Havendock, when the tab needs no research, or when that research is
            // done.
            bool requirementsMet = !Game.isHavendock || tabButton.researchRequired == null || Toolbox.instance.researchManager.CheckIfHasResearched(tabButton.researchRequired.researchType);

            // Array position 0 is never locked. The single | is a plain boolean OR here, giving
            // the same result as ||.
            tabButton.isLocked = !(i == 0 | requirementsMet);
            // Unlocked tabs take sprites[index], using the tab's own number rather than its array
            // position; locked ones take greyButton.
            tabButton.image.sprite = (i == 0 | requirementsMet) ? sprites[tabButton.index] : greyButton;
            tabButton.UpdatePopupscript();

            i++;
        }
    }

    /// <summary>
    /// From -1 this opens tab 0. From the tab just before tools it opens tools, and from tools the
    /// value reaches tabButtons.Length, which selectTab wraps to 0.
    /// </summary>
    public void goToNextTab()
    {
        selectTab(currentTab + 1);
    }

    /// <summary>
    /// Toggles the given tab: choosing the open tab closes it, choosing another opens it unless
    /// research blocks it, and the building slots are refilled from GetButtonOrder(currentTab).
    /// </summary>
    public void selectTab(int tabIndex)
    {
        // The tools tab is taken to be the tab whose number equals the last array position. It has
        // its own toggle, fills every slot through InitializeToolsButton, and returns before the
        // animation and the normal slot filling.
        if (tabIndex == tabButtons.Length - 1) // Tools!
        {
            if (currentTab == tabIndex)
            {
                // Deselect
                currentTab = -1;
            }
            else
            {
                currentTab = tabIndex;

                // Update the items to display
                foreach (BuildingButton buildingButton in buildingButtons)
                {
                    // Every slot is set up as a tools button, with no per-slot building type.
                    buildingButton.InitializeToolsButton();
                }
            }

            buildingButtonsGroup.SetActive(currentTab != -1);

            return;
        }

        // Values past the last array position wrap to tab 0, which is how goToNextTab cycles.
        if (tabIndex >= tabButtons.Length)
        {
            tabIndex = 0;
        }

        // Looked up by the index field, not by array position; returns null when no tab has that
        // number, as with -1.
        BaseButton tabButton = GetBaseButton(tabIndex);

        if (currentTab == tabIndex)
        {
            // Deselect
            currentTab = -1;
        }
        else
        {
            // Tab 0 is never research-locked. A blocked tab shows the unlock message and returns
            // at once, leaving currentTab, the open group and the slots unchanged.
            if (tabIndex > 0 && Game.isHavendock && tabButton.researchRequired != null && !Toolbox.instance.researchManager.CheckIfHasResearched(tabButton.researchRequired.researchType))
            {
                MessageScript.instance.DisplayMessageWithKey("Build a {0} and research {1} to unlock.", "<color=yellow>" + Toolbox.instance.buildingManager.Workshop + "</color>", "<color=#00ffff>" + tabButton.researchRequired.displayName + "</color>");
                return;
            }

            // The group is shown below only when currentTab ends up other than -1.
            currentTab = tabIndex;
        }

        // Show/hide the UI "Workshop" looking part
        buildingButtonsGroup.SetActive(currentTab != -1);

        // Animate
        if (currentTab != -1)
        {
            // Restarts the animator from normalized time 0 each time a tab opens, so switching
            // between tabs replays the animation.
            buildingButtonsGroup.GetComponent<Animator>().Play(0, -1, 0f);
        }

        // After a deselect this is GetButtonOrder(-1), an empty array, so the loop below hides
        // every slot.
        BuildingType[] buildingTypes = GetButtonOrder(currentTab);

        int i = 0;

        // Fills slots in order. A tab with 5 types activates slots 0–4 and hides the rest; types
        // beyond the slot count are not shown.
        foreach (BuildingButton buildingButton in buildingButtons)
        {
            if (i < buildingTypes.Length)
            {

                buildingButton.Initialize(buildingTypes[i]);
                buildingButton.gameObject.SetActive(true);
            }
            else // So building button do not linger around UI
            {
                // Hides slots left over from a longer previous tab.
                buildingButton.gameObject.SetActive(false);
            }

            i++;
        }
    }

    private BaseButton GetBaseButton(int tabIndex)
    {
        foreach (BaseButton tabButton in tabButtons)
        {
            if (tabButton.index == tabIndex)
            {
                return tabButton;
            }
        }

        return null;
    }

    /// <summary>
    /// The parameter shadows the field of the same name. It returns the building types for one tab
    /// in slot order, rebuilt from current flags on every call; repeated entries such as Deck each
    /// take their own slot, and an unknown tab number returns an empty array.
    /// </summary>
    public BuildingType[] GetButtonOrder(int currentTab)
    {
        List<BuildingType> buildingTypes = new List<BuildingType>();

        // Every call for tab 0 in Havendock also runs the New_Tab notification check below,
        // including calls from Initialize and GetTabSpriteOf.
        if (currentTab == 0) // General tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Workshop, BuildingType.Scrap_Wall, BuildingType.Plank_Wall, BuildingType.Planks, BuildingType.Wood, BuildingType.Wreck_Deck });

            if (Main.instance.gameData.hasNetsAndPalmLeaves)
                buildingTypes.Add(BuildingType.Basic_Net);

            if (Main.instance.gameData.hasStorageBox)
                buildingTypes.Add(BuildingType.Storage_Box);

            if (Main.instance.gameData.hasTeleporters)
                buildingTypes.Add(BuildingType.Teleporter);

            if (Game.isHavendock)
            {
                // The dropper needs Havendock, the dropper flag, and either an online session or
                // the single-player upgrade.
                if(!Photon.Pun.PhotonNetwork.OfflineMode || Toolbox.instance.itemDropper.ableToUseInSingleplayer) // It's a Multiplayer game or the auto dropper has been upgraded to work in singleplayer
                    if (Main.instance.gameData.hasDropperBuilding)
                        buildingTypes.Add(BuildingType.Item_Dropper);
            }

            if (Main.instance.gameData.hasHumanCannons || Main.instance.gameData.IsSteamExperimental)
                buildingTypes.Add(BuildingType.Human_Cannon);

            if(Main.instance.gameData.hasLandingPads || Main.instance.gameData.IsSteamExperimental)
                buildingTypes.Add(BuildingType.Landing_Pad);

            if (Main.instance.gameData.hasCranes)
                buildingTypes.Add(BuildingType.Crane);

            // Pier is offered only until one has been built.
            if (!Game.current.hasBuiltPier)
                buildingTypes.Add(BuildingType.Pier);

            // Notification
            if (Game.isHavendock)
            {
                Toolbox.instance.notificationManager.DisplayIfNotYetSeen(NotificationType.New_Tab);
            }
        }
        else if (currentTab == 1) // Fertile tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Farm_Plot, BuildingType.Treehouse, BuildingType.Deck, BuildingType.Basic_Planter, BuildingType.Drying_Line, BuildingType.Drying_Line, BuildingType.Deck, BuildingType.Bin });

            if (Main.instance.gameData.hasSprinklers)
                buildingTypes.Add(BuildingType.Sprinkler);

            if (Main.instance.gameData.hasCows)
                buildingTypes.Add(BuildingType.Desert_Stand);
        }
        else if (currentTab == 2) // Accommodation tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Building_Station, BuildingType.Tent, BuildingType.House, BuildingType.Rock, BuildingType.Desert_Outpost, BuildingType.Tepee, BuildingType.Deck });

            // With homesteads the list starts Homestead, Condominium (if enabled),
            // Building_Station, Tent, Desert_Outpost, Tepee, Deck, because House and Rock are
            // removed.
            if (Main.instance.gameData.hasHomesteads)
            {
                // Inserted at the front, so Condominium goes in at position 1, right after
                // Homestead.
                buildingTypes.Insert(0, BuildingType.Homestead);

                if (Main.instance.gameData.hasCondominiums)
                    buildingTypes.Insert(1, BuildingType.Condominium);

                // Depricated houses
                buildingTypes.Remove(BuildingType.House);
                // List.Remove drops only the first match; House and Rock each appear once, so both
                // are fully removed.
                buildingTypes.Remove(BuildingType.Rock);
            }

            if (Main.instance.gameData.hasCnyUpdate)
                buildingTypes.Add(BuildingType.Pavilion);

            // Bunker targeted updates
            if (Game.current.unlockedLifeSupportMachine)
                buildingTypes.Add(BuildingType.Life_Support_Machine);

            if (Main.instance.gameData.hasSchools)
            {
                buildingTypes.Add(BuildingType.School);
                buildingTypes.Add(BuildingType.Library);
            }
        }
        else if (currentTab == 3)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Scuba_Station, BuildingType.Smelter, BuildingType.Mill, BuildingType.Refinery, BuildingType.Forge });
        }
        else if (currentTab == 4) // Pest tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck, BuildingType.Anvil, BuildingType.Table, BuildingType.Chair, BuildingType.Deck, BuildingType.Small_Bin, BuildingType.Bed, BuildingType.Bucket, BuildingType.Deck});

            if (Main.instance.gameData.hasMice)
                buildingTypes.Add(BuildingType.Mouse_House);

            if (Main.instance.gameData.hasKewis)
                buildingTypes.Add(BuildingType.Kewi_Nest);
        }
        else if (currentTab == 5) // Special tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck, BuildingType.Statue_Torch, BuildingType.Street_Light, BuildingType.Decorative_Mailbox, BuildingType.Standing_Lantern, BuildingType.Deck, BuildingType.Pot_Plant, BuildingType.Fancy_Candles, BuildingType.Candelabra, BuildingType.Kitty_Statue});

            if(Main.instance.gameData.hasPianoAndGiantTree)
            {
                buildingTypes.Add(BuildingType.Giant_Tree);
                buildingTypes.Add(BuildingType.Piano);
            }

            if (Game.isHavendock)
            {
                // The break adds the Christmas items once, however many characters have the trait.
                foreach (Character character in Toolbox.instance.characterManager.characters)
                {
                    if (character.HasTrait(TraitType.Christmas_Spirit)) // _Christmas!
                    {
                        buildingTypes.Add(BuildingType.Christmas_Tree);
                        buildingTypes.Add(BuildingType.Snowglobe);

                        break;
                    }
                }
            }

            // Reads one fixed slot of the claimed sky-lantern rewards.
            if (Game.current.skylanternRewardsClaimed[8]) // unlock 2024 mid-autumn festival statue
                buildingTypes.Add(BuildingType.Moon_Bunny_Statue);

            if (Main.instance.gameData.hasWizardIsland)
                buildingTypes.Add(BuildingType.Player_Statue);

            if (Main.instance.gameData.hasHalloweenUpdate)
            {
                buildingTypes.Add(BuildingType.Fairy_Lights);
                buildingTypes.Add(BuildingType.Mr_Ghost);
                buildingTypes.Add(BuildingType.Pumpkin_Pile);
            }

            if (Game.current.unlockedGrave)
            {
                buildingTypes.Add(BuildingType.Sams_Grave);
            }

            if (Game.current.unlockedMemorial)
            {
                buildingTypes.Add(BuildingType.Memorial);
            }

            // CNY update - unlock lucky cat and new year lanterns
            if (Main.instance.gameData.hasCnyUpdate)
            {
                buildingTypes.Add(BuildingType.Lucky_Cat);
                buildingTypes.Add(BuildingType.New_Year_Lanterns);
            }

            // Achievement rewards
            if (AchievementManager.instance.CheckIfHasAchieved(AchievementType.TurnIntoParrot))
            {
                buildingTypes.Add(BuildingType.Golden_Parrot_Statue);
            }

            if (AchievementManager.instance.CheckIfHasAchieved(AchievementType.Seagulls100))
            {
                buildingTypes.Add(BuildingType.Golden_Seagull_Statue);
            }

            if (AchievementManager.instance.CheckIfHasAchieved(AchievementType.Clownfish100))
            {
                buildingTypes.Add(BuildingType.Golden_Clownfish_Aquarium);
            }
        }
        else if (currentTab == 6) // Submarine tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Submarine});

            if(Main.instance.gameData.hasAsteriaIsland)
                buildingTypes.Add(BuildingType.Watchtower);
        }
        else if (currentTab == 7) // Underwater
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Hull_Wall_1, BuildingType.Hull_Wall_2, BuildingType.Desk, BuildingType.Table_And_Chair, BuildingType.Deck, BuildingType.Computer_DA, BuildingType.Coral_Light, BuildingType.Light_DA, BuildingType.Coral_Hull});

            if(GameData.hasWreckage)
                buildingTypes.Add(BuildingType.Steel_Factory);

            // In offline play the storage box can appear here as well as in tab 0.
            if (Photon.Pun.PhotonNetwork.OfflineMode && Main.instance.gameData.hasStorageBox)
            {
                buildingTypes.Add(BuildingType.Storage_Box);
            }
        }
        else if (currentTab == 8) // Fungal tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Aquafarm, BuildingType.Spore_Catcher, BuildingType.Spore_Maker, BuildingType.Plankton_Net });
        }
        else if (currentTab == 9) // Block tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Scrap_Wall, BuildingType.Scrap_Wall, BuildingType.Plank_Wall, BuildingType.Driftwood_Wall, BuildingType.Bamboo_Wall});
        }
        else if (currentTab == BIRD_ISLAND_TAB)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Bird_House, BuildingType.Perch, BuildingType.Bird_Bath, BuildingType.Bird_Feeder });
        }
        else if (currentTab == COW_ISLAND_TAB)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Brimstone_Dry_Stone_Building_Material, BuildingType.Brimstone_Dry_Stone_Building_Material, BuildingType.Brimstone_Dry_Stone_Building_Material, BuildingType.Memory_Banks, BuildingType.Brimstone_Water_Inlet, BuildingType.Fire_Extinguisher, BuildingType.Brimstone_Buoy});
        }
        else if (currentTab == 12)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Cliff_Rock_1, BuildingType.Cliff_Rock_2, BuildingType.Dead_Tree, BuildingType.Biome_Totem, BuildingType.Stone_Wall});
        }
        else if(currentTab == 13)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Air_Deck, BuildingType.Fan, BuildingType.Sail, BuildingType.Solar_Panel, BuildingType.Power_Storage_Air, BuildingType.Hangar, BuildingType.Garden, BuildingType.Air_Extractor });
        }
        else if(currentTab == 14)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] {  BuildingType.Deck, BuildingType.Deck, BuildingType.Deck, BuildingType.Sky_Lantern, BuildingType.Deck, BuildingType.Sail});
        }
        else if(currentTab == 15)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Dance_Floor, BuildingType.Church, BuildingType.Firework_Launcher});

            if (Main.instance.gameData.hasCows)
                buildingTypes.Add(BuildingType.Mechanical_Bull);

            if (Main.instance.gameData.hasFerrisWheel)
                buildingTypes.Add(BuildingType.Ferris_Wheel);
        }
        else if(currentTab == ASTRO_ISLAND_TAB) // Astro tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Research_Facility, BuildingType.Meteor_Magnet, BuildingType.Smasher, BuildingType.Lithium_Extractor, BuildingType.Telescope, BuildingType.Drone_Hub, BuildingType.Hadron_Collider, BuildingType.Big_Turbine, BuildingType.Large_Antenna });
        }
        else if(currentTab == 17)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Dirty_Floor, BuildingType.Dirty_Floor, BuildingType.Dirty_Floor, BuildingType.Rich_Floor, BuildingType.Poor_Floor });
        }
        else if(currentTab == COLORED_DECKS_TAB) // Colored decks
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Metal_Floor, BuildingType.White_Floor, BuildingType.Deck, BuildingType.Blue_Deck, BuildingType.Red_Deck, BuildingType.Green_Deck, BuildingType.Grey_Deck, BuildingType.Metal_Floor, BuildingType.Metal_Floor, BuildingType.Metal_Floor, BuildingType.Wreck_Deck, BuildingType.Wrecking_Floor_Airlock, BuildingType.Futa_Metal_Floor, BuildingType.White_Tile, BuildingType.Natural_Tile, BuildingType.Blue_Grey_Floor});
            
            if(Game.current.hasUnlockedHouseBuildingSystem)
            {
                buildingTypes.Add(BuildingType.House_Floor);
            }
        }
        else if(currentTab == WIZARD_ISLAND_TAB) // wizard shipwreck island
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck, BuildingType.Scrap_Wall, BuildingType.Knowledge_Machine, BuildingType.Anima_Condenser , BuildingType.Scrap_Wall, BuildingType.Anima_Condenser, BuildingType.Scrap_Wall, BuildingType.Anima_Generator, BuildingType.Deck});
        }
        else if(currentTab == 20) // Extra tab (Friendly Island Deck, Shanty(if any), Teleporter, Mouse House, Kewi Nest)
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Torch, BuildingType.Drying_Line, BuildingType.Fish_Catcher, BuildingType.Deck, BuildingType.Bin });
            
            // At most one of Deck or Shanty_Deck is placed ahead of the base list, depending on
            // the current island number.
            if(Game.current.currentIsland == 2 || Game.current.currentIsland == 9) // Supported friendly islands
            {
                buildingTypes.Insert(0, BuildingType.Deck);
            }
            else if(Game.current.currentIsland == 7) // Chinese island
            {
                buildingTypes.Insert(0, BuildingType.Shanty_Deck);
            }

            if (Main.instance.gameData.hasTeleporters)
                buildingTypes.Add(BuildingType.Teleporter);

            if (Main.instance.gameData.hasMice)
                buildingTypes.Add(BuildingType.Mouse_House);

            if (Main.instance.gameData.hasKewis)
                buildingTypes.Add(BuildingType.Kewi_Nest);
        }
        else if(currentTab == FISHING_VILLAGE_TAB) // Fishing village tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Collection_Station, BuildingType.Baitstation, BuildingType.Ramp});
        }
        else if(currentTab == 22) // Bridge Island tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Bridge_Room_Add_On, BuildingType.Deck, BuildingType.Bridge_Turret, BuildingType.Bridge_Engine_Room_Roof});
        }
        else if(currentTab == 23) // Gazebo tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Gazebo });
        }
        else if(currentTab == 24) // Bee Tree Tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck, BuildingType.Flower_Box, BuildingType.Peaceful_Sculpture, BuildingType.Deck, BuildingType.Honey_Kewi_Hut, BuildingType.Honey_Dispenser, BuildingType.Deck, BuildingType.Royal_Bed, BuildingType.Honey_Pot });
        }
        else if(currentTab == 25) // Unused tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck });
        }
        else if(currentTab == MARINE_LIFE_TAB) // Marine Life Tab
        {
            buildingTypes = new List<BuildingType>(new BuildingType[] { BuildingType.Deck, BuildingType.Crab_Pot, BuildingType.Deck, BuildingType.Fish_Platter });

            if(Main.instance.gameData.hasSeafoodPlatter)
            {
                buildingTypes.Add(BuildingType.Oyster_Catcher);
            }
        }

        // The local list is freshly built on each call, so callers get an array they can keep
        // without later flag changes altering it.
        return buildingTypes.ToArray();
    }

    /// <summary>
    /// Takes a position among visible tabs, as numbered by UpdateButtonsVisibility, and opens that
    /// tab by its index field. With visible tabs numbered 0, 1 and 3, position 2 opens tab 3; a
    /// position past the last visible tab does nothing.
    /// </summary>
    public void SelectActiveTab(int activeTabIndex)
    {
        int i = 0;
        // Only active tabs advance the counter, so hidden tabs never take a shortcut number.
        foreach (BaseButton currentActiveTab in tabButtons)
        {
            if (currentActiveTab.gameObject.activeSelf)
            {
                if (i == activeTabIndex)
                {
                    selectTab(currentActiveTab.index);
                    return;
                }

                i++;
            }
        }
    }

    /// <summary>
    /// NaughtyAttributes draws this as an inspector button that logs every tab's tooltip title
    /// (each with "Tooltip" appended) and, in a separate log, every popup body.
    /// </summary>
    [Button]
    void printTexts()
    {
        string bodyTexts = "";
        string toopTipNames = "";

        // Without the true argument, inactive tab buttons are left out of the dump.
        foreach (BaseButton tabButton in GetComponentsInChildren<BaseButton>())
        {
            PopupScript popup = tabButton.GetComponent<PopupScript>();
            // Assumes each tab button has a PopupScript with a TextMeshProUGUI child holding the
            // tooltip title.
            toopTipNames += popup.GetComponentInChildren<TextMeshProUGUI>().text + "Tooltip\n";
            bodyTexts += popup.body + "\n";
        }

        print(toopTipNames);

        print(bodyTexts);
    }
}
