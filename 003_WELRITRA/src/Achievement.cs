/*
 * Describes one achievement: its goal, its localized name and description, and its current
 * progress. Its unlocked state is read live from the save's achievement flags, at the index equal
 * to the enum value. The constructor picks a goal per type, with a default of 1. It may also pick
 * a count, an item name or a place name, and fills these into the description through SmartFormat.
 * It then raises progress to the goal if the achievement is already unlocked. After that,
 * GrantAchievements writes progress from live game state and compares it to goal.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
  
    public string name, description, popupMessage;
    /// <summary>
    /// Index into Game.current.achievements, seenAchievements and the icon array, set to the enum's
    /// integer value.
    /// </summary>
    public int saveIndex;
    public int goal = 1;
    public int progress;
    /// <summary>
    /// Percentage added to production for each unlocked achievement. AchievementUI sums it over the
    /// unlocked ones, so 12 unlocked at 5 each gives +60%.
    /// </summary>
    public int expMultiplierPerAchievement = 5;

    public AchievementType achievementType;

    public bool unlocked
    {
        // Reads the save directly, so this flips as soon as the save flag is set, without touching
        // this object.
        get { return Game.current.achievements[saveIndex]; }
    }

    public Achievement(AchievementType _achievementType)
    {
        achievementType = _achievementType;
        saveIndex = (int)achievementType;
        goal = 1;

        ItemType itemTypeUsed = ItemType.None;
        string bldgname = "";
        // -1 means no override; below it falls back to goal, so the description shows the goal
        // number.
        int countShown = -1;

        if (achievementType == AchievementType.Buildings500)
        {
            goal = 500;
        }
        else if (achievementType == AchievementType.Overcrowding)
        {
            goal = 50;
        }
        else if (achievementType == AchievementType.RobotOverlords)
        {
            goal = 50;
        }
        else if (achievementType == AchievementType.Researched)
        {
            goal = 80;
        }
        else if (achievementType == AchievementType.Beyond_the_sea)
        {
            goal = 1;
        }
        else if (achievementType == AchievementType.Trade_Master)
        {
            // Progress here is the sum of trader friendships, each capped at 100. So 600 is
            // reached by six traders at full friendship, and the description shows 6 instead of
            // 600.
            goal = 10 * 60;
            countShown = 6;
        }
        else if (achievementType == AchievementType.UseDynamite)
        {
            itemTypeUsed = ItemType.Dynamite;
        }
        else if (achievementType == AchievementType.UseClonePotion)
        {
            itemTypeUsed = ItemType.Clone_Potion;
        }
        else if (achievementType == AchievementType.WearABunnyCostume)
        {
            itemTypeUsed = ItemType.Bunny_Costume;
        }
        else if (achievementType == AchievementType.VisitBirdIsland)
        {
            bldgname = LoadGeneralStrings.GetKey("Bird Island");
        }
        else if (achievementType == AchievementType.TurnIntoChicken)
        {
            itemTypeUsed = ItemType.Chicken;
        }
        else if (achievementType == AchievementType.ZeusRespect)
        {
            goal = 100;
        }
        else if (achievementType == AchievementType.LevelUpSpellTo2)
        {
            goal = 2;
        }
        else if (achievementType == AchievementType.LevelUpFiveSpellsTo10)
        {
            goal = 5;
        }
        else if (achievementType == AchievementType.WizardLevel5)
        {
            goal = 5;
        }
        else if (achievementType == AchievementType.WizardLevel10)
        {
            goal = 10;
        }
        else if (achievementType == AchievementType.GiftToWizard10Times)
        {
            goal = 10;
        }
        else if (achievementType == AchievementType.MaxFriendshipOnOneWizard)
        {
            goal = 100;
        }
        else if (achievementType == AchievementType.MaxFriendshipOnAllWizards)
        {
            // Progress is the sum of each wizard's friendship capped at 100. Reaching 700 needs
            // seven wizards' worth of full friendship, and 600 needs six.
            goal = Main.instance.gameData.hasCosmeticTrader ? 700 : 600;
        }
        else if (achievementType == AchievementType.Kewis10 || achievementType == AchievementType.Seagulls10 || achievementType == AchievementType.Clownfish10 || achievementType == AchievementType.Creatures10)
        {
            goal = 10;
        }
        else if (achievementType == AchievementType.Kewis50 || achievementType == AchievementType.Seagulls50 || achievementType == AchievementType.Clownfish50 || achievementType == AchievementType.Creatures50)
        {
            goal = 50;
        }
        else if (achievementType == AchievementType.Kewis100 || achievementType == AchievementType.Seagulls100 || achievementType == AchievementType.Clownfish100)
        {
            goal = 100;
        }
        else if (achievementType == AchievementType.UnlockBoatSkins10)
            goal = 10;

        if (countShown == -1)
        {
            countShown = goal; //progress already set to goal if you unlock the achievement
        }


        // Property names are the placeholders that Smart.Format resolves in the localized
        // description template. For non-item types itemName is an empty string.
        var args = new {
            count = countShown,
            itemName = itemTypeUsed != ItemType.None ? LoadItemStrings.GetItemName(itemTypeUsed) : "",
            bldgName = bldgname
        };

        name = LoadAchievementStrings.GetAchievementName(saveIndex);
        description = UnityEngine.Localization.SmartFormat.Smart.Format(LoadAchievementStrings.GetAchievementDescription(saveIndex), args);
        // In the editor a missing localized name shows as the enum name between asterisks, so gaps
        // are visible in the panel.
        if (Application.isEditor && name == "")
        {
            name = "*" + achievementType.ToString() + "*";
        }

        // Makes a newly built object for an already-unlocked achievement report full progress,
        // which the progress bar shows.
        UpdateProgress();

    }


    public void UpdateProgress()
    {
        // Only raises progress. For example, an unlocked Buildings500 with progress 480 becomes
        // 500, while progress below goal on a locked one is left alone.
        if (unlocked && progress < goal)
            progress = goal;
  }
}
