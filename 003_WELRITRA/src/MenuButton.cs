/*
 * Each menu button takes its index from its GameObject name through Toolbox.GetIndex and matches
 * it against the constants below. The index decides both which panel a click opens and which rule
 * drives the red dot. Awake subscribes CheckIfRedDotShouldShow to events for equipment, skill
 * points, fish and potions, and every button also listens for milestone claims. OnEnable adds a
 * once-per-second poll for companions, boss dungeons, milestones, skills, passives and ascension.
 * A full-size dot shows a count capped at 999, while a half-size dot with no text is a lighter
 * hint.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class MenuButton : MonoBehaviour
{
    public GameObject redDot;
    public TMP_Text dotText;
    public TMP_Text text;
    public ShortcutKeyText shortcutKeyText;
    public Button button;
    public Image icon;
    public GameObject tutorialRingFx;
    /// <summary>
    /// Set in Awake from the object's name. Every other method branches on it.
    /// </summary>
    private int index;

    public const int EQUIPMENT = 0;
    public const int SKILLS = 1;
    public const int PASSIVES = 2;
    public const int COMPANIONS = 3;
    public const int BOSS_DUNGEON = 4;
    public const int FISHING = 5;
    public const int MILESTONES = 6;
    public const int POTIONS = 7;
    public const int ASCENSION = 8;
    public const int HOME = 9;

    //Number of home upgrade types checked for the most expensive upgrade
    private const int StatUpgradeTypeCount = 9;

    void Awake()
    {
        index = Toolbox.GetIndex(name);
        button.onClick.AddListener(ClickedBtn);

        if (index == EQUIPMENT)
        {
            Toolbox.instance.equipManager.onAddOrRemoveEquip += CheckIfRedDotShouldShow;
        }
        else if (index == SKILLS || index == PASSIVES)
        {
            Toolbox.instance.onGainedSP += CheckIfRedDotShouldShow;
        }
        else if (index == FISHING)
        {
            FishInventory.instance.onInventoryChanged += CheckIfRedDotShouldShow;
        }
        else if (index == POTIONS)
        {
            PotionInventory.instance.onInventoryChanged += CheckIfRedDotShouldShow;
            PotionInventory.instance.onPotionsViewed += CheckIfRedDotShouldShow;
        }

        // Every button refreshes on milestone claims, whatever its index.
        Toolbox.instance.milestoneBonuses.onClaimMilestoneReward += CheckIfRedDotShouldShow;
        // Sets the dot's state before the first event or poll.
        CheckIfRedDotShouldShow();
    }

    /// <summary>
    /// Coroutines stop when the object is disabled, so polling is restarted on each enable. Awake
    /// has already set index by this point.
    /// </summary>
    private void OnEnable()
    {
        if (index == COMPANIONS || index == BOSS_DUNGEON || index == MILESTONES || index == SKILLS || index == PASSIVES || index == ASCENSION)
        {
            StartCoroutine(SlowUpdate());
        }
    }

    private void ClickedBtn()
    {
        if (index == EQUIPMENT)
        {
            Toolbox.instance.equipManager.Toggle();
        }
        else if (index == SKILLS)
        {
            Perks.instance.TogglePanel(PerkType.Skills);
        }
        else if (index == PASSIVES)
        {
            Perks.instance.TogglePanel(PerkType.Passives);
        }
        else if (index == COMPANIONS)
        {
            UIManager.instance.companionUIContainer.Toggle();
        }
        else if (index == BOSS_DUNGEON)
        {
            UIManager.instance.bossDungeonPanelContainer.Toggle();
        }
        else if (index == FISHING)
        {
            string demoNote = Main.instance.gameData.isDemo ? "\n\n" + LoadMessageStrings.GetKey("Only available in paid version.") : "";
            // Fishing opens at 201 m. Below that, a popup states the requirement, with a demo note
            // when gameData.isDemo is set.
            if (Game.current.furthestDistance < 201)
            {
                PopupBox.instance.OpenPopupDirectly(string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), 201) + demoNote, "", "Okay", "", "", 1f, null, null);
                return;
            }

            Toolbox.instance.underwater.ToggleEnvironment();
            UIManager.instance.fishingUIContainer.Toggle();
        }
        else if (index == MILESTONES)
        {
            UIManager.instance.milestoneUIContainer.Toggle();
        }
        else if (index == POTIONS)
        {
            UIManager.instance.potionUIContainer.Toggle();
        }
        else if (index == ASCENSION)
        {
            // Ascension is gated on lifetime furthest distance rather than the current run's.
            if (Game.current.furthestDistanceLifetime < 501)
            {
                string demoNote = Main.instance.gameData.isDemo ? "\n\n" + LoadMessageStrings.GetKey("Only available in paid version.") : "";
                PopupBox.instance.OpenPopupDirectly(string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), 501) + demoNote, "", "Okay", "", "", 1f, null, null);
                return;
            }

            Perks.instance.TogglePanel(PerkType.Ascension);
        }
        else if (index == HOME)
        {
            if (Game.current.hasUnlockedHome)
            {
                //Ask for confirmation on the first visit
                if (Game.current.timesVisitedHomeLifetime == 0)
                {
                    // The first home visit needs confirmation before GoHome runs.
                    PopupBox.instance.OpenPopup(63, null, () =>
                    {
                        GoHome();
                    }, null, BtnOptions.YesNo);
                    return;
                }

                GoHome();
                return;
            }

            // Reached only while home is still locked. The message names 300 m.
            string demoNote = Main.instance.gameData.isDemo ? "\n\n" + LoadMessageStrings.GetKey("Only available in paid version.") : "";
            PopupBox.instance.OpenPopupDirectly(string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), 300) + demoNote, "", "Okay", "", "", 1f, null, null);
        }
        else
        {
            // Any index not handled above gets a "Not available yet." message.
            MessageScript.instance.DisplayMessageWithKey("Not available yet.", "", 2f);
        }
    }

    private void GoHome()
    {
        // Saving and autosaving happen before the scene changes, so progress is written before
        // this scene is unloaded.
        SaveGame.DoSaveOperations(false);
        SaveLoad.Autosave();
        CanvasGlobal.instance.TransitionToScene("HomeScene");
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            CheckIfRedDotShouldShow();

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Uses the rule for this button's index to set the dot and its text, and for some indexes the
    /// dot's scale and the tutorial ring.
    /// </summary>
    public void CheckIfRedDotShouldShow()
    {
        if (index == EQUIPMENT)
        {
            // The dot appears if any equipment is new, but the number shows the total equipment
            // count capped at 999.
            bool hasNewEquip = false;
            foreach (Equip equip in Game.current.equips)
            {
                if (equip.isNew)
                {
                    hasNewEquip = true;
                }
            }

            redDot.SetActive(hasNewEquip);
            dotText.text = Mathf.Min(Game.current.equips.Count, 999).ToString();

            // The ring shows only while the first objective panel's current objective is
            // Wear_X_Equipment.
            if (Toolbox.instance.objectivesManager.objectivesPanels.Length != 0)
            {
                Objective objective = Toolbox.instance.objectivesManager.objectivesPanels[0].currentObjective;
                tutorialRingFx.SetActive(objective != null && objective.objectiveType == ObjectivesPanel.ObjectiveType.Wear_X_Equipment);
            }
        }
        else if (index == SKILLS || index == PASSIVES || index == ASCENSION)
        {
            // Skills and passives are paid for with skill points, ascension perks with coral.
            PerkType perkType = PerkType.Skills;
            ItemType currencyType = ItemType.Skill_Point;
            if (index == PASSIVES)
            {
                perkType = PerkType.Passives;
            }
            else if (index == ASCENSION)
            {
                perkType = PerkType.Ascension;
                currencyType = ItemType.Coral;
            }

            //Find the cheapest perk that can still be leveled
            long cheapestCost = long.MaxValue;
            // Looks for the lowest cost among perks of this type that are not maxed, hidden or
            // locked. With none, cheapestCost stays long.MaxValue, which owned cannot exceed.
            foreach (Perk perk in Perks.instance.perks)
            {
                if (!perk.isMaxed && perk.spCost < cheapestCost && !perk.isHidden && !perk.isLocked && perk.perkType == perkType)
                {
                    cheapestCost = perk.spCost;
                }
            }

            long owned = Toolbox.instance.inventory.getItemCount(currencyType);
            if (owned >= cheapestCost)
            {
                redDot.SetActive(true);
                // The 999 cap limits only what is shown and is applied after the comparison above.
                if (owned > 999)
                {
                    owned = 999;
                }
                dotText.text = owned.ToString();
            }
            else
            {
                redDot.SetActive(false);
            }

            if (index == SKILLS || index == PASSIVES)
            {
                // The ring uses owned after the cap and appears only while no skill has been
                // levelled up yet.
                tutorialRingFx.SetActive(owned >= cheapestCost && Game.current.timesLeveledUpSkill == 0);
            }
        }
        else if (index == COMPANIONS)
        {
            // The dot needs an unlockable next companion and a free slot below maximumCompanions.
            // The number is the target companion count minus the companions already saved.
            redDot.SetActive(Toolbox.instance.companionManager.CanUnlockNextCompanion() && Game.current.companionSaveDatas.Count < Toolbox.instance.companionManager.maximumCompanions);
            int unclaimedCompanions = Toolbox.instance.companionManager.GetTargetCompanionsOwned() - Game.current.companionSaveDatas.Count;
            dotText.text = unclaimedCompanions.ToString();
        }
        else if (index == BOSS_DUNGEON)
        {
            // Lights once darkness reaches 80% of MaxDarkness. No count is shown.
            redDot.SetActive(Game.current.darkness >= BossDungeonPanel.MaxDarkness * 0.8);
        }
        else if (index == FISHING)
        {
            // Fishing has no dot while it is disabled, locked, or either singleton is missing.
            if (!Main.instance.gameData.hasFishing || !Game.current.hasUnlockedFishing || FishInventory.instance == null || FishingManager.instance == null)
            {
                redDot.SetActive(false);
                return;
            }

            int fishCount = FishInventory.instance.GetTotalFishCount();
            int slots = FishingManager.instance.CurrentInventorySlots;
            // Also prevents the division below from dividing by zero.
            if (slots <= 0 || fishCount <= 0)
            {
                redDot.SetActive(false);
                return;
            }

            // Example: 6 fish in 10 slots gives 0.6, a half-size dot. 10 in 10 gives a full-size
            // dot showing 10.
            float fillRatio = (float)fishCount / slots;
            if (fishCount >= slots)
            {
                //Inventory full
                redDot.SetActive(true);
                redDot.transform.localScale = Vector3.one;
                int shownCount = fishCount > 999 ? 999 : fishCount;
                dotText.text = shownCount.ToString();
            }
            else if (fillRatio >= 0.5f)
            {
                //Inventory half full
                redDot.SetActive(true);
                redDot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                dotText.text = "";
            }
            else
            {
                redDot.SetActive(false);
            }
        }
        else if (index == MILESTONES)
        {
            // One bit per claimable milestone. Clearing the acknowledged mask when nothing is
            // claimable means the next claimable set shows at full size.
            int claimableMask = MilestonesHelper.GetClaimableMask();
            if (claimableMask == 0)
            {
                redDot.SetActive(false);
                Game.current.milestoneClaimableAckMask = 0;
                return;
            }

            // A claimable set that differs from the last acknowledged mask gets a full-size dot
            // with its bit count. An already acknowledged set gets a half-size hint.
            bool hasUnacknowledged = claimableMask != Game.current.milestoneClaimableAckMask;
            redDot.SetActive(true);
            if (hasUnacknowledged)
            {
                redDot.transform.localScale = Vector3.one;
                dotText.text = Mathf.Min(999, MilestonesHelper.CountBits(claimableMask)).ToString();
            }
            else
            {
                redDot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                dotText.text = "";
            }
        }
        else if (index == POTIONS)
        {
            // Potions collected since the last count was seen take priority with a full-size
            // count. Otherwise, unseen inventory potions get a half-size hint.
            int newPotions = Game.current.potionsCollectedLifetime - Game.current.potionsSeenCollectedLifetime;
            int unseenPotions = PotionInventory.instance != null ? PotionInventory.instance.GetTotalUnseenCount() : 0;
            if (newPotions > 0)
            {
                redDot.SetActive(true);
                redDot.transform.localScale = Vector3.one;
                dotText.text = Mathf.Min(999, newPotions).ToString();
            }
            else if (unseenPotions > 0)
            {
                redDot.SetActive(true);
                redDot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                dotText.text = "";
            }
            else
            {
                redDot.SetActive(false);
                dotText.text = "";
            }
        }
        else if (index == HOME)
        {
            // Before any ascension the threshold is a flat 10000 dreamsand. After one, it is the
            // costliest unmaxed stat upgrade.
            double requiredDreamsand = 10000;
            if (Game.current.ascensions > 0)
            {
                requiredDreamsand = GetMaxStatUpgradeCost(out _);
            }

            //Always show on the first visit
            if (Game.current.timesVisitedHomeLifetime == 0)
            {
                // A zero threshold lights the dot whenever home is unlocked, until the first
                // visit.
                requiredDreamsand = 0;
            }

            redDot.SetActive(Game.current.hasUnlockedHome && Game.current.dreamsand >= requiredDreamsand);
            redDot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Builds each HomeUpgrade from DreamsandRate up to, but not including, enum value 9, and keeps
    /// the highest dreamsandCost among those below max level. If none qualify, costliestType stays
    /// Last_Passive and double.MaxValue is returned, so a dreamsand comparison against it fails.
    /// </summary>
    public double GetMaxStatUpgradeCost(out HomeUpgradeType costliestType)
    {
        double maxCost = 0;
        costliestType = HomeUpgradeType.Last_Passive;
        for (HomeUpgradeType type = HomeUpgradeType.DreamsandRate; (int)type < StatUpgradeTypeCount; type++)
        {
            HomeUpgrade upgrade = new HomeUpgrade(type, -1);
            if (upgrade.level < upgrade.maxLevel && upgrade.dreamsandCost > maxCost)
            {
                maxCost = upgrade.dreamsandCost;
                costliestType = type;
            }
        }

        return maxCost > 0 ? maxCost : double.MaxValue;
    }
}
