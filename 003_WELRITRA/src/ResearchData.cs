/*
 * A ScriptableObject asset that describes one research: its availability flags for each build,
 * prerequisites, level cap, cost, duration, unlocked buildings and localized text. Many values are
 * computed on read from global state: Game.current sandbox settings, trait bonuses, Main game data
 * and the research manager's level. These values change when those settings change, and they need
 * those singletons to exist. researchType also serves as the index into the per-save research
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization;
using NaughtyAttributes;
using RoboRyanTron.SearchableEnum;

[CreateAssetMenu(fileName = "Research", menuName = "ScriptableObjects/ResearchData")]
public class ResearchData : ScriptableObject
{
    [Tooltip("If true, available in Steam Demo (eg Agriculture). If false, locked on demo. (eg Underwater and Boatyard onward)")]
    public bool isSteamDemo = false;
    [Tooltip("Not available on web.")]
    [FormerlySerializedAs("isPaid")]
    public bool isLockedOnWeb = false; //Not available on web
    [Tooltip("If true, only available in Steam experimental branch.")]
    public bool isSteamExperimental = false;
    [SerializeField]
    [Tooltip("If true, this research cannot be researched and its description is prefixed with 'Coming Soon.'")]
    private bool isComingSoon = false;
    [SerializeField]
    [Tooltip("If true, only sets active in wizard island DLC")]
    public bool isOnlyVisibleInWizardDlc = false;
    [Tooltip("If true, this research is made available if Astro Island exists")]
    public bool isAstro = false;

    public bool isSinglePlayerOnly = false;

    public ResearchData researchData;

    /// <summary>
    /// Astro researches stop being coming soon once Astro Island exists. For example, isComingSoon
    /// true, isAstro true and hasAstroIsland true gives false.
    /// </summary>
    public bool IsComingSoon
    {
        get
        {
            return isComingSoon && !(isAstro && Main.instance.gameData.hasAstroIsland);
        }
    }

    public ResearchType researchType;

    public LocalizedString nameStringReference;
    public LocalizedString descriptionStringReference;
    /// <summary>
    /// Each of these must reach preRequisiteLevel before ResearchButton treats this research as
    /// available.
    /// </summary>
    public ResearchData[] prerequisites;

    [Tooltip("If this research requires Lv 3 Agriculture, then this value is 3. By default 1.")]
    public int preRequisiteLevel = 1;

    [SerializeField]
    [FormerlySerializedAs("maxLevel")]
    private int MaxLevel = 1;

    [SerializeField]
    private BuildingData[] buildingsUnlocked;

    public Sprite icon;

    public bool showUnlockedBuildings
    {
        get
        {
            return researchType != ResearchType.Lunch_Route;
        }
    }

    /// <summary>
    /// Crane and Oil_Rig add the sandbox bonus. For example, MaxLevel 3 with a bonus of 2 gives 5.
    /// </summary>
    public int maxLevel
    {
        get
        {
            if(researchType == ResearchType.Crane || researchType == ResearchType.Oil_Rig)
            {
                return MaxLevel + Game.current.sandboxData.craneAndOilRigResearchesMaxLevelBonus;
            }
            return MaxLevel;
        }
    }

    /// <summary>
    /// Lunch_Route builds a list of Rabbit House, Kewi Nest, and every building in the button order
    /// for 16 that no research in researchManager.datas unlocks. With homesteads, Bedroom unlocks
    /// only Homestead and Palace unlocks nothing. Otherwise the serialized array is returned.
    /// </summary>
    public BuildingData[] BuildingsUnlocked
    {
        get
        {
            if (researchType == ResearchType.Lunch_Route)
            {
                List<BuildingData> buildingData = new List<BuildingData>();
                buildingData.Add(BuildingManager.instance.GetBuildingData(BuildingType.Rabbit_House));
                buildingData.Add(BuildingManager.instance.GetBuildingData(BuildingType.Kewi_Nest));

                BuildingType[] buildingTypes = Toolbox.instance.buildingButtons.GetButtonOrder(16);

                foreach (BuildingType type in buildingTypes)
                {
                    bool isInResearch = false;
                    foreach (ResearchData researchData in Toolbox.instance.researchManager.datas)
                    {
                        foreach (BuildingData data in researchData.buildingsUnlocked)
                        {
                            if (data.buildingType == type)
                            {
                                isInResearch = true;
                            }
                        }
                    }

                    if (!isInResearch)
                    {
                        buildingData.Add(BuildingManager.instance.GetBuildingData(type));
                    }

                }

                return buildingData.ToArray();
            }
            else if(researchType == ResearchType.Bedroom && Main.instance.gameData.hasHomesteads)
            {
                return new BuildingData[] { BuildingManager.instance.GetBuildingData(BuildingType.Homestead) };
            }
            else if(researchType == ResearchType.Palace && Main.instance.gameData.hasHomesteads)
            {
                return new BuildingData[0];
            }
            return buildingsUnlocked;
        }
    }

    public string  rawDescription
    {
        get{
            return description;
        }
    }

    [TextArea(3, 40)]
    [SerializeField]
	private string description;

    /// <summary>
    /// Starts from the raw text. When localization is on, the localized text replaces it, with
    /// homestead variants for Palace and Bedroom. Two types use positional string.Format, and the
    /// rest use Smart.Format with named fields. Finally, any literal "[power]" is replaced, so
    /// power 25 turns "[power]%" into "25%".
    /// </summary>
    public string displayDesc
    {
        get{
            string desc = rawDescription;
            if (Game.useLocalization)
            {
                desc = descriptionStringReference.GetLocalizedString();
                if (researchType == ResearchType.Palace && Main.instance.gameData.hasHomesteads)
                {
                    desc = LoadResearchStrings.GetKey("research051_description_with_homesteads");
                }
                if (researchType == ResearchType.Bedroom && Main.instance.gameData.hasHomesteads)
                {
                    desc = LoadResearchStrings.GetKey("research001_description_with_homesteads");
                }
            }
            // Both formatters throw on a null format string, so null becomes empty first.
            if(desc == null)
            {
                desc = "";
            }
            if(researchType == ResearchType.Underground_Mining)
            {
                desc = string.Format(desc, power);
            }
            else if(researchType == ResearchType.Carbonitex)
            {
                desc = string.Format(desc, power, power2);
            }
            else if(researchType == ResearchType.Pet_Academy)
            {
                SmartData val = new SmartData();
                val.buildingName = LoadBuildingStrings.GetBuildingName((int)BuildingType.Fish_Tank_Deluxe);
                val.buildingName2 = LoadBuildingStrings.GetBuildingName((int)BuildingType.Aquarium);
                desc = Smart.Format(desc, val);
            }
            else if(researchType == ResearchType.Water_Purification)
            {
                SmartData data = new SmartData();
                data.pollutionAmount = Toolbox.instance.underwater.maxPollution;
                desc = Smart.Format(desc, data);
            }
            else if(researchType == ResearchType.Combined_Water_Purification)
            {
                SmartData data = new SmartData();
                data.buildingName = LoadBuildingStrings.GetBuildingName((int)BuildingType.Fish_Tank_Deluxe);
                data.pollutionAmount = Toolbox.instance.underwater.maxPollution;
                desc = Smart.Format(desc, data);

            }
            else if(researchType == ResearchType.Plant_Seeds)
            {
                SmartData2 data = new SmartData2();
                data.itemIcon = Item.GetSprite(ItemType.Plant_Seed) + Item.GetSprite(ItemType.Herb_Seed) + Item.GetSprite(ItemType.Flower_Seed);
                desc = Smart.Format(desc, data);
            }
            else if(researchType == ResearchType.Modern_Plant_Seeds)
            {
                SmartData2 data = new SmartData2();
                data.itemIcon = Item.GetSprite(ItemType.Modern_Plant_Seed) + Item.GetSprite(ItemType.Modern_Herb_Seed) + Item.GetSprite(ItemType.Modern_Flower_Seed);
                desc = Smart.Format(desc, data);
            }
            else if(researchType == ResearchType.Orowhroot)
            {
                SmartData2 data = new SmartData2();
                data.itemNameAndIcon = Item.GetNameAndSprite(ItemType.Orowhroot);
                desc = Smart.Format(desc, data);
            }
            else
            {
                SmartData data = new SmartData();
                data.power = power;
                desc = Smart.Format(desc, data);
            }
            desc = desc.Replace("[power]", power.ToString());
            return desc;
        }
    }

    public string displayName
    {
        get{
            string name = "";
            if (Game.useLocalization || Application.isEditor)
            {
                name = nameStringReference.GetLocalizedString();
            }
            if(name == null)
            {
                // Used when the lookup gives null. For example, Underground_Mining becomes
                // "Underground Mining".
                name = researchType.ToString().Replace("_", " ");
            }
            return name;
        }
    }

    [SerializeField]
    private float duration = 120f;

    /// <summary>
    /// For example, 120 seconds at a 50% sandbox setting and a multiplier of 1 gives 60. The result
    /// is floored at 0.1, so a 0% setting still gives a positive duration.
    /// </summary>
    public float finalDuration
    {
        get
        {
            return Mathf.Max(0.1f, duration * Game.current.sandboxData.researchDurationPercent / 100f * TraitBonuses.researchDurationMult);
        }
    }

    public float power;
    public float power2;

    [SerializeField]
    [HideIf("isMulticost")]
    private int cost = 10;

    /// <summary>
    /// Halves the base cost in the demo, truncating, then scales it by the current level. The level
    /// is capped at maxLevel - 1, so a maxed research shows its last cost. For a base of 10 at
    /// level 2, the additive rule gives 30 and the doubling rule gives 40. The world-setting slider
    /// then rounds up, so 41 at 75% gives 31.
    /// </summary>
    public int finalCost
    {
        get
        {
            int cf = (int)(this.cost * (DemoManager.isDemo ? 0.5f : 1));
            int level = Toolbox.instance.researchManager.GetResearchLevel(researchType);

            if (level >= maxLevel)
            {
                level = maxLevel - 1;
            }

            if (researchType == ResearchType.Power_Generators)
            {
                int[] costs = { 15360, 22528, 28800, 35072, 35328 };
                // The level indexes this five-entry table, so the capped level must stay below 5.
                cf = costs[level];
            } else if (isAdditiveCostPerLevel){
                cf *= (level + 1); // This gives an integer additive growth!
            } else {
                cf = Mathf.RoundToInt(cf * Mathf.Pow(2, level));
            }
            if (Main.instance.gameData.hasResearchCostWorldSettingSlider)
            {
                float info = Game.current.sandboxData.researchCostPercent / 100f;
                cf = Mathf.CeilToInt(cf * info);
            }

            return cf;
        }
    }

    [SearchableEnum]
    [HideIf("isMulticost")]
    public ItemType costType = ItemType.Science;

    /// <summary>
    /// A single cost is wrapped from costType and finalCost. A multicost research returns its raw
    /// costs array, with no level, demo or slider scaling.
    /// </summary>
    public CostData[] finalCosts
    {
        get
        {
            if (!isMulticost) return new CostData[] { new CostData(costType, finalCost, 100) };
            return costs;
        }
    }
    [ShowIf("isMulticost")]
    public CostData[] costs;
    /// <summary>
    /// When true, the cost grows linearly with level. Otherwise it doubles each level.
    /// </summary>
    public bool isAdditiveCostPerLevel;
    public bool isMulticost;

    /// <summary>
    /// Joins each cost as its amount and item name, separated by commas.
    /// </summary>
    public string costString
    {
        get
        {
            string stringcost = "";
            for (int i = 0; i < finalCosts.Length; i++)
            {
                stringcost += string.Format("{0} {1}", finalCosts[i].cost, Item.GetName(finalCosts[i].itemType));
                if(i < finalCosts.Length - 1)
                {
                    stringcost += ", ";
                }
            }
            return stringcost;
        }
    }

    /// <summary>
    /// Matches ResearchButton.index once that button has been initialized.
    /// </summary>
    public int index
    {
        get{
            return (int)researchType;
        }
    }
}
