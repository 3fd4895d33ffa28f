/*
 * Holds the game's build and feature switches in a single ScriptableObject asset. A few fields are
 * set in the inspector, such as the store, demo and editor debug flags. Most properties are fixed
 * true or false or derive from those fields, above all isDemo. A second tier hangs off
 * isSecretMode and hasChallenges, which read editor state, the saved settings and the current
 * player's name at call time, so their results can change while the game runs. Static members can
 * be read without an asset instance, except HasNewEquipmentStatLines, which reaches the asset
 * through Main.instance.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(fileName = "GameData", menuName = "ScriptableObjects/GameData")]
public class GameData : ScriptableObject
{
    [Header("Early Access")]
    public bool isDemo;
    public bool isJam;
    public bool isStove;
    public bool isSteam;
    /// <summary>
    /// Serialized but private: reads go through IsSteamExperimental below, and writes go through
    /// SetIsSteamExperimental at the end of the class.
    /// </summary>
    [SerializeField, Tooltip("If true, it means this is on the steam experimental branch, and some research and Cabin feature is unlocked.")] bool isSteamExperimental;
    /// <summary>
    /// A demo build never counts as experimental, even when the serialized flag is ticked.
    /// </summary>
    public bool IsSteamExperimental => isSteamExperimental && !isDemo;


    [Header("Editor")]
    public bool disableOfflineProgressInEditor;
    public bool simulateFreeVersion;
    public bool SimulateGame;
    public bool autoSaveInEditor;


    public bool hasCharSelect { get => !isDemo; }
    /// <summary>
    /// False only when Game.isWebGL reports a WebGL build; isDemo has no effect here.
    /// </summary>
    public bool hasSavefileManagerInBuild { get => !Game.isWebGL(); }

    /// <summary>
    /// Same value as hasCharSelect; both are simply the inverse of isDemo.
    /// </summary>
    public bool isFullVersion { get { return !isDemo; } }

    public bool hasLeaderboards { get { return true; } }

    public bool hasRainDance { get { return isSecretMode; } }
    public bool canSelectCompanions { get { return Application.isEditor; } }
    public bool hasExperimentalToggle { get { return true; } }



    public bool zoomOutAt11Companions { get { return true; } }
    public bool hasJournals { get { return true; } }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true in the editor, or when a game is loaded
    /// and its player name matches exactly (case-sensitive), or when either saved settings flag is
    /// set. The isSecretMode term also covers the editor and hasEnabledChallenges. Game.current is
    /// dereferenced only after its null check.
    /// </summary>
    public bool hasChallenges { get => Application.isEditor || Game.current != null && Game.current.playerName == "WELRITRA" || SaveLoad.settings.isItchExperimental || isSecretMode; }
    public bool isSteamFull { get => !isDemo && isSteam; }
    /// <summary>
    /// Evaluated on every read from editor state and saved settings, so it can flip at run time
    /// once the settings change; many flags below follow it.
    /// </summary>
    public bool isSecretMode { get { return Application.isEditor || SaveLoad.settings.hasEnabledChallenges; } }



    public bool higherSentinelLegacyCap { get { return false; } }
    public bool higherAscensionSkillCap { get { return false; } }
    public bool hasAscStartingCompanions { get { return true; } }
    public bool higherBeeStingCap { get { return isSecretMode; } }
    public bool hasBookEquipment { get { return isSecretMode; } }
    public bool hasButterflies { get { return true; } }
    public bool hasKaboomParrot2 { get { return isSecretMode; } }
    public bool hasManualLootSkill { get { return true; } }
    public bool hasAchievements { get { return !isDemo; } }
    public bool hasExpPotions { get { return isSecretMode; } }

    /// <summary>
    /// Static, so it reaches the asset through Main.instance.gameData and returns false when that
    /// reference is null.
    /// </summary>
    public static bool HasNewEquipmentStatLines
    {
        get
        {
            if (Main.instance.gameData != null && Main.instance.gameData.isSecretMode) return true;
            return false;
        }
    }

    public bool hasAutolevel { get { return isSecretMode; } }
    public bool hasFastClearBossDungeonToggle { get { return isSecretMode; } }
    public bool hasLockEquipFeature { get { return true; } }
    public bool hasEquipmentFilters { get { return true; } }
    /// <summary>
    /// This and the following switches up to hasAscReduceMaxHp all track hasChallenges, so turning
    /// challenges on unlocks them together.
    /// </summary>
    public bool hasAsc_Dreamsand { get { return hasChallenges; } }
    public bool hasAscensionCutscenes { get { return true; } }
    public bool hasFinalEnding { get { return true; } }
    public bool hasSentinelLegacy { get { return hasChallenges; } }
    public bool hasAutoEquipAscensionSkill { get { return hasChallenges; } }
    public bool hasMaxStatsAndSkills { get { return hasChallenges; } }
    public bool hasEvergrowth { get { return hasChallenges; } }
    public bool hasInfiniteDungeonBosses { get { return hasChallenges; } }
    public bool hasAscReduceMaxHp { get { return hasChallenges; } }

    public bool hasEquipmentAndEssence { get { return true; } }
    public bool hasPotions { get { return true; } }
    /// <summary>
    /// Demo-gated flags like this one are the complement of isDemo: off in the demo and on in every
    /// other build.
    /// </summary>
    public bool hasFishing { get { return !isDemo; } }
    public bool hasPearls { get { return !isDemo; } }
    public bool hasMilestones { get { return true; } }
    public bool hasFullVersionPopupOnQuit { get { return true; } }
    public bool hasCriticalOverflow { get { return true; } }
    public bool hasSynergySkills { get { return true; } }
    public bool hasLeechSkills { get { return true; } }
    public bool hasAscension { get { return !isDemo; } }
    /// <summary>
    /// Static switches such as this one are read without a GameData instance, so they cannot depend
    /// on isDemo or on other asset fields.
    /// </summary>
    public static bool CannonsCanCrit { get { return true; } }
    public bool allowMoreCoralsFromDistance { get { return !isDemo; } }
    public bool hasOwl { get { return true; } }
    public bool hasRage { get => true; }
    public static bool CoralSentinelHaveUniqueVisualAndDoubleHp { get => true; }
    public bool hasNewDamageNumbers { get => true; }
    public bool canHoldToClick { get => true; }
    public bool hasShellCare { get => true; }
    public bool hasExp { get { return !isDemo; } }
    public bool hasMachoTurtle { get => true; }
    public bool hasStatTooltips { get => true; }
    public bool hasHpRegenGrowthStat { get => true; }
    public bool hasAlpaca { get => true; }
    public bool hasHome { get => !isDemo; }
    public bool hasHomeStatUpgrades { get => !isDemo; }
    public bool higherEnhanceRequirements { get => !isDemo; }
    public bool canShowMoreCurrencies { get => true; }

    /// <summary>
    /// The store and build fields are plain inspector values; nothing in this class reads them.
    /// </summary>
    [Header("Colony: store and build")]
    public bool isSteamDemo;
    public bool isEpic;
    public bool isItchExperimental;
    public bool isPaxBuild;
    /// <summary>
    /// Ads are never shown in this build.
    /// </summary>
    public bool disableAds { get { return true; } }
    /// <summary>
    /// The wizard island is the DLC: it is there only when the DLC is owned.
    /// </summary>
    public bool hasWizardIsland { get { return DLCManager.isDlcOwned; } }
    /// <summary>
    /// Tied to the DLC ownership check through hasWizardIsland, so both islands appear or disappear
    /// together.
    /// </summary>
    public bool hasKrexelIsland { get { return hasWizardIsland; } }
    public bool hasAsteriaIsland { get { return false; } }

    /// <summary>
    /// The debug fields are set by hand in the inspector and are not read inside this class.
    /// </summary>
    [Header("Colony: debug")]
    public bool saveAndLoadFromScriptableObject;
    public bool allowLogs;
    public bool autoStartMultiplayer;
    public bool loadLocalMultiplayerInventory;
    public bool forceAllowLinks;
    public bool forceDisallowLinks;
    public bool teleportToRockHack;
    public bool forceAgentsToMoveOnlyIfSyncrhonousPathCalculated;

    /// <summary>
    /// Setters with no arguments for SimulateGame; SetIsSteamExperimental below takes its value as
    /// a parameter instead.
    /// </summary>
    public void SetSimulateGameToTrue() { SimulateGame = true; }
    public void SetSimulateGameToFalse() { SimulateGame = false; }

    // Colony content of the full build.
    public bool HasAirEngine { get => !isDemo; }
    public bool hasIslands { get => true; }
    public bool hasBoathouse { get => !isDemo; }
    public bool hasBoathouseRoguelikeExpeditions { get => !isDemo; }
    public bool hasAstroIsland { get => !isDemo; }
    public bool hasOuterSpace { get => !isDemo; }
    public bool hasCave { get => true; }
    public bool hasFishingVillage { get => true; }
    public bool hasHomesteads { get => true; }
    public bool hasCondominiums { get => true; }
    public bool hasSchools { get => true; }
    public bool hasBattleships { get => true; }
    public bool hasBirdPets { get => true; }
    public bool hasClownfish { get => true; }
    public bool hasKewis { get => true; }
    public bool hasKewiTraits { get => true; }
    public bool hasCows { get => true; }
    public bool hasCowIslandObjectives { get => true; }
    public bool hasMice { get => true; }
    public bool hasSuperChickens { get => true; }
    public bool hasDrumstick { get => true; }
    public bool hasPizza { get => true; }
    public bool hasSeafoodPlatter { get => true; }
    public bool hasCranes { get => true; }
    public bool hasDrones { get => true; }
    public bool hasDrillerBots { get => true; }
    public bool hasDropperBuilding { get => true; }
    public bool hasStorageBox { get => true; }
    public bool hasSprinklers { get => true; }
    public bool hasNewSprinklers { get => true; }
    public bool hasNetsAndPalmLeaves { get => true; }
    public bool canSettlersTakeFromNets { get => true; }
    public bool hasTeleporters { get => true; }
    public bool hasLandingPads { get => true; }
    public bool hasHumanCannons { get => true; }
    public bool hasJetpack { get => true; }
    public bool canSwim { get => true; }
    public bool hasRocketParts { get => true; }
    public bool hasFerrisWheel { get => true; }
    public bool hasPianoAndGiantTree { get => true; }
    public bool hasGoldenBuildings { get => true; }
    public bool hasDecorativeBoats { get => true; }
    public bool hasColoredDecks { get => true; }
    public bool hasDeckSpeed { get => true; }
    public bool hasHouseBuildingSystem { get => true; }
    public bool hasHairCustomization { get => true; }
    public bool hasOutfits { get => true; }
    public bool hasCosmeticTrader { get => true; }
    public bool allTradersSellHBSBlueprint { get => true; }
    public bool canSummonTradersAtLighthouse { get => true; }
    /// <summary>
    /// New Game Plus follows the same demo rule as the other full-build content.
    /// </summary>
    public bool hasNewGamePlus { get => !isDemo; }
    public bool hasResearchCostWorldSettingSlider { get => true; }
    public bool hasHalloweenUpdate { get => true; }
    public bool hasCnyUpdate { get => true; }
    public bool hasMooncakeUpdate { get => true; }
    public bool lockFinalMooncakeUpdateContent { get => false; }
    public bool hasTwoPointZero { get => true; }
    /// <summary>
    /// Static like hasWreckage, so both can be checked from code that holds no GameData reference.
    /// </summary>
    public static bool hasRebalancingUpdate { get => true; }
    public static bool hasWreckage { get => true; }
    public bool smallerFarms { get => true; }
    public bool showSettlementStatsUI { get => true; }
    public bool mergeFishingVillageAndMainDockSettlersInCharacterPanel { get => true; }
    public bool parrotsDontLoseHungerIfIdle { get => true; }
    public bool refreshCharacterListEveryFewFrames { get => true; }
    public bool fixAbleToRespawnAndMoveBuildingExploit { get => true; }
    public bool teleportStuckNpcsAutomatically { get => true; }
    public bool tryToRecalculateAiPath { get => true; }



    /// <summary>
    /// Writes the private experimental flag; IsSteamExperimental still reports false while isDemo
    /// is set.
    /// </summary>
    public void SetIsSteamExperimental(bool value)
    {
        isSteamExperimental = value;
    }
}
