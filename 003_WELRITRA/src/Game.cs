using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Localization.Settings;

/// <summary>
/// The state of one saved game. SaveLoad writes it with BinaryFormatter, so every field type must
/// be serializable; Game.current is the game being played.
/// </summary>
[System.Serializable]
public partial class Game
{
    public static Game current;

    // Build and platform
    /// <summary>
    /// This program is the colony game; the other versions' code paths are off.
    /// </summary>
    public static bool isHavendock = true;
    public static bool useLocalization = true;
    public static bool isFast = false;
    public static bool isJam => Main.instance.gameData.isJam;
    /// <summary>
    /// The free web version; the desktop build only when GameData simulates it.
    /// </summary>
    public static bool isFreeVers => isWebGL() || Main.instance.gameData.simulateFreeVersion;
    public static bool supportAsyncOperations => !isWebGL();
    /// <summary>
    /// Browsers keep F1 to F12 for themselves.
    /// </summary>
    public static bool allowF1ToF12 => !isWebGL();
    public static bool isHoldingShift => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    public static bool isHoldingCtrl => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    /// <summary>
    /// A grid cell on the sea floor (y is Underwater.UNDERWATER_Y).
    /// </summary>
    public static readonly Vector3 positionOfFirstOrePatch = new Vector3(0f, -5f, 0f);

    public static bool isWebGL()
    {
#if UNITY_WEBGL
        return true;
#else
        return false;
#endif
    }

    public static bool isMobile()
    {
#if UNITY_ANDROID || UNITY_IOS
        return true;
#else
        return false;
#endif
    }

    // Language
    /// <summary>
    /// The languages with their own translation; the codes are the locales' identifier codes.
    /// </summary>
    static readonly string[] officiallySupportedLanguages = { "en", "fr", "es", "de", "ko", "zh", "zh-Hant", "th", "ja-JP", "uk" };

    /// <summary>
    /// English until a locale is selected.
    /// </summary>
    public static bool IsEnglish => LocalizationSettings.SelectedLocale == null || LocalizationSettings.SelectedLocale.Identifier.Code.StartsWith("en");

    public static bool CheckIfIsOfficiallySupportedLanguage(string code)
    {
        return officiallySupportedLanguages.Contains(code);
    }

    /// <summary>
    /// The last number in an object's name, e.g. "Key (12)" gives 12; 0 when there is none.
    /// </summary>
    public static int GetIndex(string objectName)
    {
        int end = objectName.Length;
        while (end > 0 && !char.IsDigit(objectName[end - 1]))
            end--;
        int start = end;
        while (start > 0 && char.IsDigit(objectName[start - 1]))
            start--;
        int index;
        int.TryParse(objectName.Substring(start, end - start), out index);
        return index;
    }

    // Text formatting
    static readonly string[] numberSuffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    /// <summary>
    /// Whole numbers unless showDecimals (then up to the given decimals, or 2 when decimals is
    /// negative, without trailing zeros). With roundOff, numbers from 1000 on are shortened to 3
    /// figures and a suffix, e.g. 12345 gives "12.3K"; past the last suffix, "1.23e36".
    /// </summary>
    public static string ConvertToString(double number, bool showDecimals = false, bool roundOff = true, int decimals = 1)
    {
        if (roundOff && Math.Abs(number) >= 1000)
        {
            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(number)));
            double rounded = Math.Round(number / Math.Pow(10, exponent - 2)) * Math.Pow(10, exponent - 2);
            exponent = (int)Math.Floor(Math.Log10(Math.Abs(rounded)));
            int group = exponent / 3;
            if (group >= numberSuffixes.Length)
            {
                return (rounded / Math.Pow(10, exponent)).ToString("0.##", CultureInfo.InvariantCulture) + "e" + exponent;
            }
            return (rounded / Math.Pow(1000, group)).ToString("0.##", CultureInfo.InvariantCulture) + numberSuffixes[group];
        }
        if (!showDecimals)
        {
            return Math.Round(number, MidpointRounding.AwayFromZero).ToString("#,0", CultureInfo.InvariantCulture);
        }
        return number.ToString("#,0." + new string('#', decimals < 0 ? 2 : decimals), CultureInfo.InvariantCulture);
    }

    public static string ConvertToString(double number, int decimals)
    {
        return ConvertToString(number, true, true, decimals);
    }

    /// <summary>
    /// Days, hours, minutes and seconds from the largest unit that is not zero, e.g.
    /// "1h 2m 5s"; without seconds "1h 2m".
    /// </summary>
    public static string FormatTimeSpanToString(TimeSpan timeSpan, bool showSeconds = true)
    {
        List<string> parts = new List<string>();
        if (timeSpan.Days > 0)
            parts.Add(timeSpan.Days + "d");
        if (parts.Count > 0 || timeSpan.Hours > 0)
            parts.Add(timeSpan.Hours + "h");
        if (parts.Count > 0 || timeSpan.Minutes > 0 || !showSeconds)
            parts.Add(timeSpan.Minutes + "m");
        if (showSeconds)
            parts.Add(timeSpan.Seconds + "s");
        return string.Join(" ", parts);
    }

    public static string FormatTimeSpanToString(double seconds, bool showSeconds = true)
    {
        return FormatTimeSpanToString(TimeSpan.FromSeconds(seconds), showSeconds);
    }

    // Savefile
    public string fileName = "";
    public string savefileName = "";
    public string guid = Guid.NewGuid().ToString();
    public int saveFileSlotIndex;
    public bool lastGamePlayed;
    public string screenshot;
    public DateTime dateStartedGame = DateTime.Now;
    public DateTime dateLastSaved;
    public DateTime latestDateSaved;
    public int majorVersion, version, minorVersion;
    public int startMajorVersion, startVersion, startMinorVersion;
    public bool isSavefileCreatedAfter1PointZero = true;
    public bool isSteamExperimental;
    public bool isSteamDemoUser;
    public bool isPaidUser;
    public bool isDemoFile;
    public bool isMultiplayer;
    public bool isCheating;
    public int timesCheatedSystemClock;
    public bool developerMode;
    public int codesUsed;
    public string steamUsername;
    public bool isNewGame = true;
    public double totalPlaytime;

    // Player
    public string playerName = "";
    public int gender;
    public int pronoun;
    public int skinColor, eye, mouth, playerColor, hairColor, hairType;
    public int playerAccessory;
    public List<int> traits = new List<int>();
    public CharacterSaveData playerCharSaveData = new CharacterSaveData();
    public float stamina;
    public float cameraX, cameraY;
    public bool isRidingBoat;
    public bool isInBoathouseScene;
    /// <summary>
    /// The player stands on the boathouse while the boathouse scene runs (where the fishing minigame sets the reach).
    /// </summary>
    public bool isOnBoathouse => Scenes.isBoathouseScene;
    public bool isInMultiBuildMode;
    public int currentIsland;
    public PetType petType;
    public bool[] birdPetsUnlocked = new bool[32];
    public bool[] outfitsUnlocked = new bool[100];
    public int motherBirdSkin, motherBirdEye;
    public float durationLeftToConsumeNextJetpackFuel;
    public bool[] hasCharacterSpoken = new bool[1000];

    // Settlement
    public BuildingSaveData[] buildingSaveDatas = new BuildingSaveData[0];
    public CharacterSaveData[] characterSaveDatas = new CharacterSaveData[0];
    public JobSaveData[] jobSaveDatas = new JobSaveData[0];
    public ParrotSaveData[] parrotSaveDatas = new ParrotSaveData[0];
    public CharacterSaveData[] charactersAssignedToRocket = new CharacterSaveData[0];
    public List<BuffSaveData> buffSaveDatas = new List<BuffSaveData>();
    public List<DeadSettlerData> deadSettlers = new List<DeadSettlerData>();
    public List<Item> items = new List<Item>();
    public List<FurnitureObject> furnitureList = new List<FurnitureObject>();
    public List<FurnitureObject> furnitureListBase = new List<FurnitureObject>();
    public List<FurnitureObject> furnitureListCabin = new List<FurnitureObject>();
    /// <summary>
    /// Not saved: furniture built on the astro island would make the save file too large.
    /// </summary>
    [NonSerialized]
    public List<FurnitureObject> furnitureListAstro = new List<FurnitureObject>();
    public SandboxData sandboxData = new SandboxData();
    /// <summary>
    /// Buildings the player built (not those there from the start); written by BuildingManager.
    /// </summary>
    public int buildingCount;
    public int[] buildingPriorities = new int[0];
    public bool hasCustomizedBuildingPriorities;
    public List<int> buildingTypesWithNewTag = new List<int>();
    public int daysSurvived;
    public float dayTimer;
    public float avgHappiness;
    public int hope;
    public float power;
    public float mana;
    public float pollution;
    public int minimumStatsBeforeBreaking = 30;
    public int minimumRestBeforeBreaking = 30;
    public int cookhouseMinHunger = 90;
    public int waterTankMinThirst = 90;
    public int snackTableMinHunger = 50;
    public int rockMinSleep = 90;
    public int adultRabbitCount, babyRabbitCount;
    public int babySeagulls, babySeagullsTotal;
    public bool onlyLoadSeagullsFromParrotSaveDatas;
    public int injuries;
    public int timesUsedWhip, charactersWhipped;
    public int timesStruckByLightning;
    public int buildingsStruckByZeusLightning;
    public int fireworksAvailable;
    public bool isFairyLightsOn;
    public bool isRainbowFairyLights;
    public int fairyLightColorIndex;
    public bool snowEnabled = true;
    public int dayStartedSnowing;
    public bool isMoonBiggerAndBrighter;
    public int[] shrubCurrentConsumables = new int[100];
    public float[] shrubElapsed = new float[100];
    public bool[] constructionsDone = new bool[32];
    public bool[] chatSettingToggles = { true, true, true, true, true, true, true };
    public bool hideMainObjective;
    public int[] objectivesCompletedArray = new int[16];
    public bool[] guidebookUnlocked = new bool[32];
    public bool[] guidebookSeen = new bool[32];
    public List<int> guidebookActiveIndexes = new List<int>();
    public bool[] achievements = new bool[64];
    public bool[] seenAchievements = new bool[64];

    // Research
    public int[] researchLevels = new int[500];
    public float[] researchProgress = new float[500];
    public bool[] researchInProgress = new bool[500];
    public int currentResearch = -1;
    public int researchPoints;

    // Collecting and story
    public int woodCollected, fishesCollected, salmonCollected, oystersCollected, cratesCollected;
    public int ironOreFromCratesCollected;
    public int plankObjectsClicked;
    public int timesObjectFlown;
    public int timesUsedShortcutToCollectResources;
    public bool[] planksCollected = new bool[1000];
    public bool hasScraps;
    public bool builtBoatyard;
    public bool hasBuiltPier;
    public bool fixedLighthouse;
    public bool hasBuiltHouse;
    public bool hasBuiltWatchtower;
    public bool hasBuiltChristmasTreeBefore;
    public bool hasBuiltFairyLightControllerBefore;
    public bool hasBuiltBirdNest;
    public bool[] birdNestItemsGiven = new bool[16];
    public bool hasGotEnginePartFromBirdNest;
    public bool hasBuiltBoathouse;
    public bool hasBuiltHookToCowIsland;
    public bool hasBuiltSubmarine;
    public bool hasBuiltSomethingUnderwater;
    public bool hasTakenSubmarineBefore;
    public bool hasBuiltAirengine;
    public int dayBuiltAirEngine;
    public float airEngineWorldPositionX, airEngineWorldPositionZ;
    public bool hasBuiltRocket;
    public bool hasRepairedRocket;
    public bool hasTakenRocket;
    public bool hasInsertedRocketFuel;
    public bool[] rocketPartsFound = new bool[8];
    public bool[] rocketPartsUsed = new bool[8];
    public bool hasUnlockedBottomMagicPortal;
    public bool hasUnlockedHouseBuildingSystem;
    public bool hasClickedInputSlot, hasClickedOutputSlot;
    public bool hasClickedAddNewTraitButton;
    public bool hasGottenHungry, hasEatenBefore, hasDrunkBefore;
    public bool hasGainedSeawaterFromPumpBefore;
    public bool hasHarvestedCocoaPod, hasHarvestedCoffeeBean;
    public bool hasProducedSushiBefore;
    public bool hasSpawnedPenguinAfterMakingFirstSushi;
    public bool hasRiddenBoatBefore;
    public bool hasMetEnchantedWitch;
    public bool hasTalkedToAlf, hasTalkedToAlfForFirstTime, hasHiredAlf;
    public bool hasNewArrival = true;
    public int newSettlerRequiredItem;
    public int newSettlerRequiredResources;
    public bool hasTalkedToRaftPenguin;
    public int timesFedPenguinFish, timesFedPenguinFishTotal;
    public bool zoologistRescued;
    public bool hasHealedInjuredPelican;
    public bool hasTalkedToMotherBirdAfterHealingInjuredBird;
    public RaftChestState raftChestState;
    public bool hasUsedKeyToUnlockCave;
    public bool hasGottenBlackBoxFromWreckage;
    public bool hasObtainedNanochipsFromWreckage;
    public bool hasSalvagedUnderwaterWreckage;
    public bool hasObtainedFlareFromUnderwaterWreckage;
    public bool hasUsedUnderwaterFlare;
    public bool hasRescuedInjuredScientistAndObtainedMap;
    public bool unlockedGrave, unlockedMemorial, unlockedLifeSupportMachine;
    public bool hasSeenBeyondTheSeaCutscene;
    public bool hasAquaman;
    /// <summary>
    /// -1 until the quest chain starts.
    /// </summary>
    public int aquamanQuestsCompleted = -1;
    public int missionLogsUnlocked;
    public bool hasTakenFreeFlotsam;
    public int peacocks;
    public bool cowIslandDiscovered, moonIslandDiscovered, astroIslandDiscovered, wizardIslandDiscovered;
    public bool hasSpawnedAstroIslandDestroyedAntenna;
    public bool isFairfrozen;
    public bool desertAnimalsRescued, snowAnimalsRescued;
    public int islandsLiberated;
    public bool hasSeenAndGainedRewardScreenRewards;
    public int newGamePlus;
    public bool hasWon;

    // Moon bunny island
    public int lanternsReleased;
    public bool[] skylanternRewardsClaimed = new bool[10];
    public int totalLanternRewardsClaimed;
    public bool hasSeenSkyLanternUI;
    public bool hasGainedFreeSkyLanternsFromMoonBunny;
    public bool hasUnlockedSkyLanternRecipe, hasUnlockedMooncakeRecipe;
    public int mooncakeEarringsCrafted;
    public int moonBunnyCostumesCrafted;
    public bool moonBunnyRecruited;
    public bool hasMoonBunnyGuardDisappeared;
    public bool hasUnlockedMoonforge;
    public int moonPartiesThrown;

    // Traders and pets
    public bool hasTraderDocked;
    public int traderType;
    public int traderBaseTax;
    public float durationTraderDocked;
    public bool hasDismissedBoatBefore;
    public int tradersDismissed;
    public int[] traderFriendships = new int[16];
    public int[] timesMetTrader = new int[16];
    public bool hasGivenItemsToSteelTraderBefore;
    public bool hasGottenWhip;
    public bool hasBoughtGoldenRetrieverFromFarmer, hasBoughtHavencatFromFarmer;
    public string dogName, catName;
    public int timesGiftedToDog, timesGiftedToCat;

    // Wizards
    public bool[] hasTalkedToWizard = new bool[8];
    public int[] wizardFriendships = new int[8];
    public int[] wizardExp = new int[8];
    public int[] wizardLevels = new int[8];
    public int timesGiftedWizard;
    public int[] wizardSkillLevels = new int[64];
    public int[] wizardSkillStacks = new int[64];
    public float[] wizardSkillCooldownElapsed = new float[64];
    public bool[] wizardSkillAutocastArray = new bool[64];
    public bool hasSeenWizardIslandIntroCinematic;

    // Boats, fishing village, boathouse expedition
    public int timesCompletedDiving;
    public int[] boatsOwned = new int[20];
    public int currentBoatIndex;
    public int shackLevel;
    public int boathouseCharacterCount;
    public bool boathouseCutscenePlayed;
    public int[] boathouseUpgrades = new int[100];
    public bool isRunningRoguelikeExpedition;
    public bool isOnFishingExpedition;
    public bool isTravellingToDestination;
    public float currentPathDistanceTravelled;
    public float distanceTravelledAfterLastEncounter;
    public int currentMapDestinationBtnArrayIndex;
    public int encountersBeaten;
    public int combatEncountersBeaten;
    public int warpsLeft;
    public List<Item> expeditionItems;
    public int[] food;
    public int materials;
    public int[] shipUpgrades;
    public bool hasSeenPirateTutorial;
    public float atoms;
    public int[] upgrades = new int[8];

    // Idle adventure: the run
    public int skinIndex, accessoryIndex, cannonIndex;
    public float distance;
    public float furthestDistance;
    public float furthestDistanceLifetime;
    public bool isWalking = true;
    public float runPlaytime;
    public float durationOfflineThisRun;
    public float durationNotMovingThisRun;
    public float previousRunPlaytime;
    public float durationOfflinePreviousRun;
    public float previousRunDistance;
    public int previousRunSpGained;
    public float previousRunSpPerSecond;
    public float bestSpPerSecond, bestSpPerSecondLifetime;
    public float bestRunDuration;
    public int bestRunSp;
    public int timesReborn, timesRebornLifetime, timesDiedLifetime;
    public double gold, highestGold;
    public double exp, expGainedThisRun, expGainedPreviousRun, totalExp, totalExpLifetime;
    public int level = 1;
    public int highestTurtleLevel;
    public double shards;
    public float essence;
    public bool hasEssenceFeature = true;
    public int essenceDropsLootedLifetime;
    public double darkness;
    public long darkMatterThisRun, darkMatterPreviousRun;
    public double dreamsand, purplesand;
    public int[] statLevels = new int[6];
    public bool[] autoLevelStats = new bool[6];
    public int[] enhanceLevels = new int[6];
    public int timesEnhancedStat, timesEnhancedStatLifetime;
    public int growthPoints, growthPointsTotal, growthPointsTotalLifetime;
    public int growthPointsSpentThisAscension, growthPointsSpentLifetime;
    public int growthUpgradesThisAscension, growthUpgradesLifetime;
    public int[] growthLevels = new int[4];
    public int timesResetGp;
    public DateTime dateLastResetGp;
    public bool hasUnlockedExpSystem;
    public int cards;
    public int[] cardsTaken = new int[6];
    public bool hasMaxedAllCards;
    public int buyAmountIndex;
    public bool showMoreCurrencies, showTimeScaleButtons;
    public int timesTappedToDamage, timesTappedToHeal;

    // Idle adventure: enemies and dungeons
    public int enemiesKilled, enemiesKilledLifetime;
    public int bossesKilled, bossesKilledLifetime;
    public int areaBossesKilled, areaBossesKilledLifetime;
    public int areaBossesAndNaturalSentinelsKilled;
    public int naturalSentinelsKilled, naturalSentinelsKilledThisAscension;
    public int sentinelsKilledLifetime, sentinelsSummonedLifetime, summonedSentinelsKilled;
    public int highestLevelNaturalSentinelDefeated, highestLevelNaturalSentinelDefeatedLifetime;
    public bool isFightingASummonedSentinel;
    public bool hasSeenSentinelPopup, hasSeenCoralSentinelPopup;
    public bool hasBeatenSentinelAt500m;
    public float timeTakenToReach500mOnline, timeTakenToReach500mOffline;
    public int summoningLevel;
    public double enemyHp;
    public float enemyDamageReduction;
    public double enemyRageDuration;
    public float enemyFullRageDuration;
    public double highestDamageDealt;
    public bool hasUnlockedBossDungeons;
    public int[] darkBossesDefeated = new int[32];
    public int darkBossesDefeatedCount, darkBossesDefeatedCountLifetime;
    public int highestDarkBossIndexDefeated = -1;
    public int highestDarkBossIndexDefeatedLifetime = -1;
    public int bossIndexToAutoSummon = -1;
    public bool fastClearBossDungeons;

    // Idle adventure: skills, equipment, companions
    public Dictionary<SkillId, int> skillLevels = new Dictionary<SkillId, int>();
    public Dictionary<SkillId, float> skillCooldowns = new Dictionary<SkillId, float>();
    public List<SkillId> skillsWithAutocastDisabled = new List<SkillId>();
    public List<SkillId> skillsWithAutolevelEnabled = new List<SkillId>();
    public long skillPointsLifetime;
    public int skillsCastLifetime, buffsCastLifetime;
    public int timesLeveledUpSkill;
    public List<Equip> equips = new List<Equip>();
    public List<Equip> equippedEquips = new List<Equip>();
    public List<EquipType> autoDismantleExclusions = new List<EquipType>();
    public int equipmentsFound, equipmentsFoundLifetime;
    public List<CompanionSaveData> companionSaveDatas = new List<CompanionSaveData>();
    public List<CompanionType> companionTypesToAscendWithYou = new List<CompanionType>();
    public bool hasSeenFirstAdventureBonusCompanionPopup;
    public bool canDropPotions = true;
    public bool hasUnlockedPotions;
    public int potionsUsed, potionsCollectedLifetime, potionsSeenCollectedLifetime, mostNumberOfPotionsSeen;
    public bool hasUnlockedFishing;
    public bool hasPermanentlyClosedTakeYourTimeToFishPanel;
    public List<Fish> fishes = new List<Fish>();
    public int[] fishingLevels = new int[12];
    public float fishAutoSellElapsed;
    public int fishCaughtLifetime, junkCaughtLifetime, starfishCaughtLifetime;
    public int[] pearlLevels = new int[5];
    public int[] shinyPearlLevels = new int[5];
    public int pearlUpgradesLifetime, shinyPearlUpgradesLifetime;
    public bool hasUnlockedMilestones;
    public int[] milestoneRewardsClaimed = new int[32];
    public int milestoneClaimableAckMask;

    // Idle adventure: ascension, challenges, home
    public int ascensions;
    public float ascensionPlaytime, previousAscensionPlaytime;
    public float totalDurationOfflineThisAscension;
    public double totalOfflineDurationLifetime;
    public bool hasUnlockedAscensionUI;
    public List<SkillId> ascensionSkillsDiscovered = new List<SkillId>();
    public bool hasUnlockedHiddenPower;
    public ChallengeStamp activeChallenge;
    public ChallengeStamp challengeCompletedThisRun;
    public List<ChallengeStamp> completedChallenges = new List<ChallengeStamp>();
    public List<ChallengeStamp> claimedChallenges = new List<ChallengeStamp>();
    public bool hasCompletedChallenge;
    public double totalDurationToWinChallenge;
    public bool hasSeenChallengeTooltip;
    public int timesAbandonedOneLifeChallenge, timesAbandonedEquiplessChallenge, timesAbandonedEscalatingTributeChallenge;
    public bool hasSeenFullVersionPopupAfterWinningDemo;
    public bool hasUnlockedHome;
    public int timesVisitedHome, timesVisitedHomeLifetime;
    public Dictionary<HomeUpgradeType, int> dreamShopLevels = new Dictionary<HomeUpgradeType, int>();

    // Values read from what is saved above
    public int currentDay => daysSurvived + 1;
    /// <summary>
    /// v0.42 is 42 and v1.0 is 100.
    /// </summary>
    public int summedVersion => majorVersion * 100 + version;
    public int humanCount => characterSaveDatas.Count(c => !c.isBot);
    public int botCount => characterSaveDatas.Count(c => c.isBot);
    public int kewiCount => parrotSaveDatas.Count(p => p.characterType == CharacterType.Kewi);
    public int totalResearchLevels => researchLevels.Sum();
    public long inventoryTotalItemCount => items.Sum(item => item.count);
    public int inventoryTotalTradeValue;

    public Game()
    {
        if (Main.instance != null)
        {
            startMajorVersion = Main.instance.majorVersion;
            startVersion = Main.instance.version;
            startMinorVersion = Main.instance.minorVersion;
        }
    }

    /// <summary>
    /// A deep copy, made the way the game is saved and loaded.
    /// </summary>
    public Game Clone()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            stream.Position = 0;
            return (Game)formatter.Deserialize(stream);
        }
    }

    /// <summary>
    /// Gives every field that a loaded game holds as null (not saved, or added after the save was
    /// made) the value a new game starts with.
    /// </summary>
    public void Reinitialize()
    {
        Game newGame = new Game();
        foreach (FieldInfo field in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(this) == null)
            {
                field.SetValue(this, field.GetValue(newGame));
            }
        }
    }

    public string GetVersion()
    {
        return majorVersion + "." + version + "." + minorVersion;
    }

    /// <summary>
    /// True when this save was last played on the given version or an older one.
    /// </summary>
    public bool IsOnThisVersionAndBelow(int major, int version, int minor)
    {
        if (majorVersion != major)
            return majorVersion < major;
        if (this.version != version)
            return this.version < version;
        return minorVersion <= minor;
    }

    public bool CheckIfHasResearched(int researchType)
    {
        return researchLevels[researchType] >= 1;
    }

    public bool CheckIfHasResearched(ResearchType researchType)
    {
        return CheckIfHasResearched((int)researchType);
    }

    public int GetResearchLevel(ResearchType researchType)
    {
        return researchLevels[(int)researchType];
    }

    public bool HasTrait(TraitType traitType)
    {
        return traits.Contains((int)traitType);
    }

    public bool HasCompanion(CompanionType type)
    {
        return companionSaveDatas.Exists(c => c.type == type);
    }

    public void GainEssence(float amount)
    {
        essence += amount;
    }

    public void IncreaseDistance(float amount)
    {
        distance += amount;
    }

    public void SetDistance(float distance)
    {
        this.distance = distance;
    }

    // Challenges
    public bool IsDoingChallenge(ChallengeId id)
    {
        return activeChallenge != null && activeChallenge.id == id;
    }

    public bool IsChallengeCompleted(ChallengeId id, int tier = 1)
    {
        return completedChallenges.Contains(new ChallengeStamp(id, tier));
    }

    public bool IsChallengeClaimed(ChallengeId id, int tier = 1)
    {
        return claimedChallenges.Contains(new ChallengeStamp(id, tier));
    }

    public void MarkChallengeCompleted(ChallengeId id, int tier)
    {
        if (!IsChallengeCompleted(id, tier))
            completedChallenges.Add(new ChallengeStamp(id, tier));
    }

    public void MarkChallengeClaimed(ChallengeId id, int tier)
    {
        if (!IsChallengeClaimed(id, tier))
            claimedChallenges.Add(new ChallengeStamp(id, tier));
    }

    public int GetTotalChallengesClaimed()
    {
        return claimedChallenges.Count;
    }

    // Skill totals: ids below 100 are passives, 100 to 199 active skills, from 200 on ascension
    // perks (bought with corals)
    public int GetTotalPassiveLevels()
    {
        return GetTotalLevels(0, 100);
    }

    public int GetTotalSkillLevels()
    {
        return GetTotalLevels(100, 200);
    }

    public int GetTotalAscensionLevels()
    {
        return GetTotalLevels(200, int.MaxValue);
    }

    int GetTotalLevels(int firstId, int endId)
    {
        return skillLevels.Where(pair => (int)pair.Key >= firstId && (int)pair.Key < endId).Sum(pair => Mathf.Max(0, pair.Value));
    }

    /// <summary>
    /// Starts a new run after the turtle fell: this run's numbers become the previous run's.
    /// </summary>
    public void Reset()
    {
        previousRunPlaytime = runPlaytime;
        durationOfflinePreviousRun = durationOfflineThisRun;
        previousRunDistance = distance;
        expGainedPreviousRun = expGainedThisRun;
        darkMatterPreviousRun = darkMatterThisRun;

        runPlaytime = 0;
        durationOfflineThisRun = 0;
        durationNotMovingThisRun = 0;
        distance = 0;
        expGainedThisRun = 0;
        darkMatterThisRun = 0;
        enemiesKilled = 0;
        bossesKilled = 0;
        areaBossesKilled = 0;
        naturalSentinelsKilled = 0;
        areaBossesAndNaturalSentinelsKilled = 0;
        isFightingASummonedSentinel = false;
        enemyHp = 0;
        enemyRageDuration = 0;
        enemyFullRageDuration = 0;
    }

    /// <summary>
    /// Makes this new game the next ascension of the given one: it keeps the savefile, the
    /// lifetime numbers, ascension perks and corals, challenges, achievements, the companions chosen
    /// to come along, and the home.
    /// </summary>
    public void Ascend(Game previous)
    {
        foreach (FieldInfo field in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.Name.EndsWith("Lifetime"))
            {
                field.SetValue(this, field.GetValue(previous));
            }
        }

        fileName = previous.fileName;
        savefileName = previous.savefileName;
        guid = previous.guid;
        saveFileSlotIndex = previous.saveFileSlotIndex;
        dateStartedGame = previous.dateStartedGame;
        startMajorVersion = previous.startMajorVersion;
        startVersion = previous.startVersion;
        startMinorVersion = previous.startMinorVersion;
        totalPlaytime = previous.totalPlaytime;
        developerMode = previous.developerMode;
        playerName = previous.playerName;
        skinIndex = previous.skinIndex;
        accessoryIndex = previous.accessoryIndex;
        cannonIndex = previous.cannonIndex;
        achievements = previous.achievements;
        seenAchievements = previous.seenAchievements;

        ascensions = previous.ascensions + 1;
        hasUnlockedAscensionUI = true;
        previousAscensionPlaytime = previous.ascensionPlaytime;
        foreach (KeyValuePair<SkillId, int> pair in previous.skillLevels)
        {
            if ((int)pair.Key >= 200)
                skillLevels[pair.Key] = pair.Value;
        }
        ascensionSkillsDiscovered = previous.ascensionSkillsDiscovered;
        hasUnlockedHiddenPower = previous.hasUnlockedHiddenPower;
        items = previous.items.Where(item => item.itemType == ItemType.Coral).ToList();

        completedChallenges = previous.completedChallenges;
        claimedChallenges = previous.claimedChallenges;
        timesAbandonedOneLifeChallenge = previous.timesAbandonedOneLifeChallenge;
        timesAbandonedEquiplessChallenge = previous.timesAbandonedEquiplessChallenge;
        timesAbandonedEscalatingTributeChallenge = previous.timesAbandonedEscalatingTributeChallenge;

        companionTypesToAscendWithYou = previous.companionTypesToAscendWithYou;
        companionSaveDatas = previous.companionSaveDatas.Where(c => companionTypesToAscendWithYou.Contains(c.type)).ToList();

        hasUnlockedHome = previous.hasUnlockedHome;
        dreamsand = previous.dreamsand;
        purplesand = previous.purplesand;
        dreamShopLevels = previous.dreamShopLevels;
        milestoneRewardsClaimed = previous.milestoneRewardsClaimed;
    }
}
