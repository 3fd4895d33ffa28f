/*
 * Computes the stats of one raid mission from its index and the party sent on it. The index picks
 * the destination name and loot recipe. The party size scales the ingredient cost, and equipment
 * adds looting, defense and scavenging, which raise loot chances, shorten the duration and set the
 * success and injury odds. RecalculateStats rebuilds everything from scratch on each call, so it
 * can be rerun after the party changes; the constructor runs it once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission
{
    public int index;
    public string name;

    public float baseDuration;        // How long the raid should take (in seconds)
    public float duration; // How long the raid should take (in seconds)
    public int attack;          // The attack power of the enemies the boat will face
    public int baseInjuryChance; // The percent chance of injuring a settler if raid ends in failure
    public float injuryChance;
    public float successRate;  // The percent chance of this raid succeeding

    public Recipe recipe;
    public float totalDefense;
    public int totalScavenging;
    public int totalLooting; 

    /// <summary>
    /// The list passed to the constructor is stored by reference, so changes to it show up on the
    /// next RecalculateStats.
    /// </summary>
    List<Character> characters;

    public Mission(int index, List<Character> characters)
    {
        this.index = index;
        this.characters = characters;
        RecalculateStats();
    }

    public void RecalculateStats()
    {
        int totalSettlersCount = characters.Count;

        // attack equals 2·index + 1, so index 0 gives 1 and index 4 gives 9; the floor of 1 only
        // matters for negative indices.
        attack = (index+1) * 2 - 1;
        if(attack < 1)
        {
            attack = 1;
        }

        // Base injury chance grows by 5 per index; for example, index 3 gives 15.
        baseInjuryChance = (index) * 5;

        recipe = new Recipe();
        if (index == 0) // Coconut Island
        {
            name = "Coconut Island";
            recipe.ingredients = new[] { ItemType.Coconut };
            recipe.ingredientCounts = new[] { 1 };
            recipe.outputs = new[] { ItemType.Coconut_Shell, ItemType.Banana };
            recipe.chances = new[] { 100, 20 };
            recipe.outputCounts = new[] { 2, 2 };
        }
        else if (index == 1) // Cotton Island
        {
            name = "Cotton Island";
            recipe.ingredients = new[] { ItemType.Gunnysack };
            recipe.ingredientCounts = new[] { 1 };
            recipe.outputs = new[] { ItemType.Soil, ItemType.Cotton };
            recipe.chances = new[] { 80, 10 };
            recipe.outputCounts = new[] { 5, 5 };
        }
        else if (index == 2) // Skull Island
        {
            name = "Skull Island";
            recipe.ingredients = new[] { ItemType.Backpack };
            recipe.ingredientCounts = new[] { 1 };
            recipe.outputs = new[] { ItemType.Iron, ItemType.Nails, ItemType.Hemp };
            recipe.outputCounts = new int[] { 1, 1, 1};
            recipe.chances = new[] { 60, 30, 30 };
        }
        else if(index == 3) // Underwater Graveyard
        {
            name = "Underwater Graveyard";
            recipe.ingredients = new[] { ItemType.Axe };
            recipe.ingredientCounts = new[] { 1 };
            recipe.outputs = new[] { ItemType.Diamond, ItemType.Gold_Bar, ItemType.Gold_Ore, ItemType.Silver_Ore };
            recipe.chances = new[] { 5, 10, 40, 60 };
            recipe.outputCounts = new[] { 1, 1, 3, 3 };
        }
        else if(index == 4) // Treasure Island
        {
            name = "Treasure Island";
            recipe.ingredients = new[] { ItemType.Backpack };
            recipe.ingredientCounts = new[] { 1 };
            recipe.outputs = new[] { ItemType.Bolt_Of_Fabric, ItemType.Feather, ItemType.Jade };
            recipe.chances = new[] { 40, 40, 10 };
            recipe.outputCounts = new[] {3,3,1};
        }
        // The English name is used as a localization key and then replaced by the translated text.
        name = LoadMessageStrings.GetKey(name);

        // Base duration is 90 s plus 90 s per mission: index 0 takes 180 s, index 4 takes 540 s.
        duration = baseDuration = recipe.duration = 90f + (index+1) * 90f;

        for(int i = 0; i < recipe.ingredientCounts.Length; i ++)
        {
            // The ingredient multiplier is ceil((settlers+1)/2) capped at 2: 0 or 1 settlers cost
            // ×1, and 2 or more cost ×2.
            recipe.ingredientCounts[i] *= Mathf.Min(2, Mathf.CeilToInt((float)(totalSettlersCount + 1) / 2));
        }

        totalDefense = totalScavenging = totalLooting = 0;
        foreach (Character c in characters)
        {
            // Each settler adds 1 looting and 1 defense on top of equipment, so one unequipped
            // settler gives totalLooting 1 and no loot bonus.
            totalLooting += (c.equipEffects.looting) + 1;
            totalDefense +=  c.equipEffects.defense + 1; // each settler contributes 1 defence point alone
            totalScavenging += c.equipEffects.scavenging;
        }

        if (characters.Count > 0)
        {
            for (int i = 0; i < recipe.chances.Length; i ++)
            {
                // extra chance of 20% of the base chance (at most 5) for each looting level over one.
                float extraChance = Mathf.Min(5f, 0.2f * recipe.chances[i]) * (totalLooting - 1);
                // For example, with totalLooting 3, a base chance of 60 gains min(5, 12)·2 = 10 to
                // become 70, and a base of 10 gains min(5, 2)·2 = 4 to become 14; results are
                // capped at 100.
                recipe.chances[i] = Mathf.RoundToInt(recipe.chances[i] + extraChance);
                if(recipe.chances[i] > 100)
                {
                    recipe.chances[i] = 100;
                }
            }

            float scavengingModifier = 0;

            // Each settler counts 1 and each scavenging point counts 0.5; two settlers with 2
            // total scavenging give 3, so 180 s becomes 60 s.
            scavengingModifier = (float)(characters.Count) + ((float)totalScavenging * 0.5f);

            duration = duration / scavengingModifier;
        }

        // totalDefense is a float, so this is not integer division; defense 3 against attack 5
        // gives 60, and an empty party gives 0.
        successRate = totalDefense / attack * 100f;
        injuryChance = baseInjuryChance;
        // Every point of success below 100 adds injury chance and every point above 100 removes
        // it: base 10 with success 60 gives 50, clamped to 0–100.
        injuryChance -= successRate - 100;
        injuryChance = Mathf.Clamp(injuryChance, 0, 100);
        // Success is capped only after the injury step, so surplus defense still lowers injury
        // chance.
        if (successRate > 100)
        {
            successRate = 100;
        }
    }
}
