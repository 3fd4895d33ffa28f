/*
 * Recomputes progress for achievements from live game state and grants each one whose progress
 * reaches its goal. Start subscribes the static update to building, character, research, trade,
 * bird, riot, wizard, lantern and boat events. It then runs the update once, so a loaded save is
 * checked straight away. Each pass first invokes the static onUpdateAchievements delegate, then
 * walks the manager's list in enum order. Types without a branch below keep whatever progress they
 * already hold, yet still take part in the final goal check.
 */
using UnityEngine;

public class GrantAchievements : MonoBehaviour
{
    void Start()
    {
        // With achievements off, no events are subscribed and no initial pass runs.
        if (!Main.instance.gameData.hasAchievements)
            return;

        if (Toolbox.instance)
        {
            // Building events carry arguments the update does not use, so lambdas adapt them to
            // the parameterless method.
            Toolbox.instance.buildingManager.onBuiltBuilding += (BuildingScript bs) =>
            {
                UpdateAchievementsProgressAndGrantIfFulfilled();
            };
            Toolbox.instance.buildingManager.onDeletedBuilding += (BuildingData data) =>
            {
                UpdateAchievementsProgressAndGrantIfFulfilled();
            };
            Toolbox.instance.characterManager.onSpawnedCharacter += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.characterManager.onSpawnedDog += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.researchManager.onResearchComplete += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.tradePanel.onTradeCompleted += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.birdManager.onBirdAdded += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.riotManager.onBuildingSetOnFire += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.wizardManager.onLevelUpSpell += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.wizardManager.onWizardLevelUp += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.wizardManager.onWizardFriendshipOrExpGained += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.onReleasedLantern += UpdateAchievementsProgressAndGrantIfFulfilled;
            Toolbox.instance.boatyard.onBuyBoat += UpdateAchievementsProgressAndGrantIfFulfilled;
        }

        // The initial pass catches goals already met in a loaded save, before any event fires.
        UpdateAchievementsProgressAndGrantIfFulfilled();
    }

    /// <summary>
    /// Parameterless callback type for the static hook below.
    /// </summary>
    public delegate void UpdateAchievements();
    /// <summary>
    /// Static, so subscribers outlive this component. It is invoked at the start of every pass,
    /// before any progress is read.
    /// </summary>
    public static UpdateAchievements onUpdateAchievements;

    public static void UpdateAchievementsProgressAndGrantIfFulfilled()
    {
        if (!Main.instance.gameData.hasAchievements)
            return;

        // The null-conditional skips the call when nothing is subscribed.
        onUpdateAchievements?.Invoke();
        foreach (var achievement in AchievementManager.instance.achievements)
        {
            if (achievement.achievementType == AchievementType.Buildings500)
            {
                // Refreshes the stored building count before reading it, so progress matches the
                // current map.
                BuildingManager.instance.UpdateBuildingCount();
                achievement.progress = Game.current.buildingCount;
            }
            else if (achievement.achievementType == AchievementType.Overcrowding)
            {
                achievement.progress = CharacterManager.instance.humanCount;
            }
            else if (achievement.achievementType == AchievementType.RobotOverlords)
            {
                achievement.progress = CharacterManager.instance.botCount;
            }
            else if (achievement.achievementType == AchievementType.Researched)
            {
                achievement.progress = Game.current.totalResearchLevels;
            }
            else if (achievement.achievementType == AchievementType.Beyond_the_sea)
            {
                achievement.progress = Game.current.hasBuiltAirengine ? 1 : 0;
            }
            else if (achievement.achievementType == AchievementType.Trade_Master)
            {
                // Each trader contributes at most 100. For example, friendships of 100, 100 and 80
                // give 280 toward 600.
                int progress = 0;
                for (var i = 0; i < Game.current.traderFriendships.Length; i++)
                {
                    progress += Mathf.Min(Game.current.traderFriendships[i], 100);
                }
                achievement.progress = progress;
            }
            else if (achievement.achievementType == AchievementType.Havendog)
            {
                achievement.progress = Game.current.hasBoughtGoldenRetrieverFromFarmer ? 1 : 0;
            }
            else if (achievement.achievementType == AchievementType.Talking_Penguin)
            {
                achievement.progress = CharacterManager.instance.penguinCount;
            }
            else if (achievement.achievementType == AchievementType.Recruited_Alf)
            {
                // Completes as soon as any human exists, since the goal defaults to 1.
                achievement.progress = CharacterManager.instance.humanCount > 0 ? 1 : 0;
            }
            else if (achievement.achievementType == AchievementType.Recruited_First_Creature)
            {
                achievement.progress = CharacterManager.instance.creatureCount > 0 ? 1 : 0;
            }
            else if (achievement.achievementType == AchievementType.Recruited_First_Fisherman)
            {
                achievement.progress = CharacterManager.instance.fishermanCount > 0 ? 1 : 0;
            }
            else if (achievement.achievementType == AchievementType.ZeusRespect)
            {
                achievement.progress = Game.current.buildingsStruckByZeusLightning;
            }
            else if (achievement.achievementType == AchievementType.PermanentSeagull)
            {
                // Progress is the count GetBirdsOfRarity returns for rarity 3, and one is enough
                // to meet the default goal.
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Seagull).GetBirdsOfRarity(3);
            }
            else if (achievement.achievementType == AchievementType.PermanentClownfish)
            {
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Clownfish).GetBirdsOfRarity(3);
            }
            else if (achievement.achievementType == AchievementType.Parrot1)
            {
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Parrot).parrots.Count;
            }
            else if (achievement.achievementType == AchievementType.Seagulls10 || achievement.achievementType == AchievementType.Seagulls50 || achievement.achievementType == AchievementType.Seagulls100)
            {
                // The same count feeds all three tiers. For example, 50 seagulls completes
                // Seagulls10 and Seagulls50 in one pass, but not Seagulls100.
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Seagull).parrots.Count;
            }
            else if (achievement.achievementType == AchievementType.Clownfish10 || achievement.achievementType == AchievementType.Clownfish50 || achievement.achievementType == AchievementType.Clownfish100)
            {
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Clownfish).parrots.Count;
            }
            else if (achievement.achievementType == AchievementType.Kewis10 || achievement.achievementType == AchievementType.Kewis50 || achievement.achievementType == AchievementType.Kewis100)
            {
                achievement.progress = BirdManager.GetBirdManager(CharacterType.Kiwi).parrots.Count;
            }
            else if (achievement.achievementType == AchievementType.Creatures10 || achievement.achievementType == AchievementType.Creatures50)
            {
                achievement.progress = CharacterManager.instance.creatureCount;
            }
            else if (achievement.achievementType == AchievementType.ReleaseFiveMoonLanterns)
            {
                achievement.progress = Game.current.lanternsReleased;
            }
            else if (achievement.achievementType == AchievementType.UnlockBoatSkins10)
            {
                achievement.progress = Toolbox.instance.boatyard.GetVisualBoatsOwnedCount();
            }
            else if (achievement.achievementType == AchievementType.LevelUpSpellTo2)
            {
                // Set to 2 once any wizard's skill reaches level 2. Nothing here lowers it, so it
                // stays 2.
                foreach (var wizard in WizardManager.instance.wizards)
                {
                    foreach (var skill in wizard.skills)
                    {
                        if (skill.level >= 2)
                        {
                            achievement.progress = 2;
                            break;
                        }
                    }
                }
            }
            else if (achievement.achievementType == AchievementType.LevelUpFiveSpellsTo10)
            {
                // Counts level-10-or-higher skills across all wizards; five of them meet the goal
                // of 5.
                int numLevel10Skills = 0;
                foreach (var wizard in WizardManager.instance.wizards)
                {
                    foreach (var skill in wizard.skills)
                    {
                        if (skill.level >= 10)
                        {
                            numLevel10Skills++;
                        }
                    }
                }
                achievement.progress = numLevel10Skills;

            }
            else if (achievement.achievementType == AchievementType.GiftToWizard10Times)
            {
                achievement.progress = Game.current.timesGiftedWizard;
            }
            else if (achievement.achievementType == AchievementType.MaxFriendshipOnOneWizard)
            {
                // Highest single friendship; any wizard reaching 100 meets the goal.
                int maxFriendship = 0;
                foreach (var wizard in WizardManager.instance.wizards)
                {
                    if (wizard.friendship > maxFriendship)
                    {
                        maxFriendship = wizard.friendship;
                    }
                }
                achievement.progress = maxFriendship;

            }
            else if (achievement.achievementType == AchievementType.MaxFriendshipOnAllWizards)
            {
                // Each wizard is capped at 100, so one wizard far above 100 cannot make up for
                // others. For example, 100, 100 and 60 give 260.
                int sumMaxFriendship = 0;
                foreach (var wizard in WizardManager.instance.wizards)
                {
                    sumMaxFriendship += Mathf.Min(100, wizard.friendship);
                }
                achievement.progress = sumMaxFriendship;
            }

            // The unlocked check avoids re-granting. GainAchievement also returns early for
            // unlocked types and for types beyond the count.
            if (achievement.progress >= achievement.goal && !achievement.unlocked)
            {
                AchievementManager.instance.GainAchievement(achievement.achievementType);
            }
        }
    }

}
