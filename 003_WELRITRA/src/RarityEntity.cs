/*
 * Works out rarity levels and adjusted rarity chances for meteor magnets and for ranch or coral
 * reef buildings. GetRarityLevel adds bonuses to the building level. GetChances uses that level to
 * shift a copy of the recipe's chances from the first entry toward rarer ones.
 */
using UnityEngine;

public class RarityEntity : MonoBehaviour
{
    public BuildingScript bs;

    public bool showRarityInfoPanel
    {
        get
        {
            return bs.data.buildingType == BuildingType.Meteor_Magnet || bs.data.isRanchOrCoralReef;
        }
    }

    public int GetRarityLevel()
    {
        int currLevel = 0;

        if (bs.data.buildingType == BuildingType.Meteor_Magnet)
        {
            // Magnet level is the number of adjacent telescopes, plus one after the meteorite
            // research, plus the building level.
            currLevel = bs.GetCountOfAdjacentBuildingsOfType(BuildingType.Telescope, false);

            if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Meteorite_Chances))
            {
                currLevel += 1;
            }
        }
        else if (bs.data.isRanchOrCoralReef)
        {
            if (bs.assignedCharacter != null)
            {
                currLevel += bs.assignedCharacter.equipEffects.ranching;
            }
        }

        currLevel += bs.level;

        return currLevel;
    }

    public int[] GetChances()
    {
        if (bs.recipe == null)
        {
            return null;
        }

        int[] chances = new int[bs.recipe.chances.Length];
        // Copies the array so the recipe's own array keeps its base values.
        System.Array.Copy(bs.recipe.chances,chances, bs.recipe.chances.Length);

        int currLevel = GetRarityLevel();

        if (bs.data.buildingType == BuildingType.Meteor_Magnet)
        {
            // Each level moves 5 points out of the first entry, 3 to the second and 2 to the
            // third, e.g. level 2 gives -10, +6, +4. From level 7, one point also moves from the
            // third entry to the fourth.
            chances[0] -= currLevel * 5;

            chances[1] += currLevel * 3;

            chances[2] += currLevel * 2;

            if (currLevel >= 7)
            {
                chances[2] -= 1;
                chances[3] += 1;
            }
        }
        else if (bs.data.isRanchOrCoralReef)
        {
            chances[0] -= currLevel * 4;

            chances[1] += currLevel *3;

            chances[2] += currLevel;
            // Every full 4 levels move one point from the third entry to the fourth, e.g. level 8
            // gives -32, +24, +6, +2, while level 3 adds nothing to the fourth.
            chances[2] -= currLevel / 4;
            chances[3] += currLevel / 4;
        }

        return chances;
    }

    public static int[] GetSeagullOrClownfishRarityForSpells(int rarityLevel)
    {
        // Applies the same ranch formula to the Seagull recipe's chances for a given level.
        int[] chances = new Recipe(ItemType.Seagull,0).chances;

        chances[0] -= rarityLevel * 4;
        chances[1] += rarityLevel *3;
        chances[2] += rarityLevel;
        chances[2] -= rarityLevel / 4;
        chances[3] += rarityLevel / 4;
        return chances;
    }

    public int GetMaxRarity()
    {
        switch (bs.data.buildingType)
        {
            case BuildingType.Meteor_Magnet:
                return 8;
            case BuildingType.Ranch:
                return 13;
            case BuildingType.Coral_Reef:
                return 16;
            default:
                return 8;
        }
    }

    public string GetRarityPanelTooltip()
    {
        if (bs.data.buildingType == BuildingType.Meteor_Magnet)
        {
            return LoadMessageStrings.GetKey("Upgrades and having adjacent telescopes increase chances of catching rarer objects.");
        }
        else if (bs.data.isRanchOrCoralReef)
        {
            return string.Format("Settlers with {0} stat increase chance of rare outputs.", StatData.GetStatName(StatType.Talent));
        }
        else
        {
            return "";
        }
    }
}
