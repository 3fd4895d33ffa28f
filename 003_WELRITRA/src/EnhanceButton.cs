/*
 * Runs the enhance button for one attribute, which spends gold and dark matter to raise that
 * attribute's enhance level once the attribute's stat meets a threshold. ManualSlowUpdate is the
 * central refresh. It computes the threshold through GetStatRequirement, caches the pass/fail
 * result in hasStatRequirement, rebuilds the popup text, and sets the glow, sprite and visibility.
 * ClickedBtn reads that cached flag, so ManualSlowUpdate must have run first, and the purchase
 * loop calls it again after every level gained. Gold cost follows the panel's own cost curve,
 * while dark matter cost follows a Fibonacci table up to level 19 and a linear rule above it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using NaughtyAttributes;

/// <summary>
/// Button for advancing Enhance Level for stats. Enhancements grant limited enhancement effects, higher stat requirement, and higher cost to purchase.
/// </summary>
public class EnhanceButton : BuyButton
{
    public AttributePanel attributePanel;
    public PopupScript popupScript;
    public Image image;
    public GameObject glowFX;
    public GameObject tutorialRing;
    public Sprite defaultSprite;
    public Sprite greySprite;
    /// <summary>
    /// Step added per enhance level in the linear requirement. It is also the spacing of the stat
    /// level passed to the gold cost curve.
    /// </summary>
    private int statRequiredPerEnhancement = 50; //Linearly increasing stat requirement
    /// <summary>
    /// The first enhancement needs 50 of INT or VIT, or 100 of any other attribute.
    /// </summary>
    private int baseStatRequiredForFirstEnhancement => attributePanel.attributeType == AttributeType.INT || attributePanel.attributeType == AttributeType.VIT ? 50 : 100;
    /// <summary>
    /// Cached requirement shown in the popup and used for hasStatRequirement. ManualSlowUpdate
    /// overwrites it with the clamped result.
    /// </summary>
    private int statRequirement;
    /// <summary>
    /// Negative of the perk power, so a perk power of 20 lowers every requirement by 20.
    /// </summary>
    private int statRequirementOffset => -Perks.instance.GetPerkPower(SkillId.Earlier_Enhancements); 

    private int GetStatRequirement()
    {
        if (!Main.instance.gameData.higherEnhanceRequirements)
        {
            // Linear rule with a floor of 0. Example: VIT at level 3 with a perk power of 20 gives
            // 50 - 20 + 3 * 50 = 180.
            return statRequirement = Mathf.Max(baseStatRequiredForFirstEnhancement + statRequirementOffset + Game.current.enhanceLevels[attributePanel.index] * statRequiredPerEnhancement, 0);
        }
        else
        {
            //Starting statRequirement is 50 for INT and VIT. 100 for everything else.
            int startStatRequirement = baseStatRequiredForFirstEnhancement + statRequirementOffset;
            // The step for each level depends on the running total, so it grows in tiers. Example:
            // a 100 base at level 20 climbs by 50 until it reaches 1000 after 18 levels, then adds
            // 100 twice to reach 1200.
            for (int i = 0; i < enhanceLevel; i++) //for each enhancement level
            {
                int increaseByRequirement;

                //Set the amount to increase statRequirement by per enhancement level
                if (startStatRequirement < 1000)
                {
                    increaseByRequirement = 50;
                }
                else if (startStatRequirement < 3000)
                {
                    increaseByRequirement = 100;
                }
                else if (startStatRequirement < 5000)
                {
                    increaseByRequirement = 125;
                }
                else
                {
                    increaseByRequirement = 150;
                }

                startStatRequirement += increaseByRequirement;
            }

            // The perk offset can push a low level below zero, so the result is clamped to 0.
            return Mathf.Max(startStatRequirement, 0);
        }
    }
    
    public bool hasStatRequirement { get; private set; }
    private int enhanceLevel => Game.current.enhanceLevels[attributePanel.index];
    /// <summary>
    /// Price of the next enhancement. The panel's cost curve is evaluated at base + level * 50,
    /// without the perk offset or the tiered rule, then multiplied by 2.5 and by the
    /// Enhancement_Discounts cost fraction.
    /// </summary>
    private double goldCost
    {
        get
        {
            double sealCostFraction = Perks.instance.GetPerk(SkillId.Enhancement_Discounts).costFraction;
            double totalCost = ((attributePanel.GetCostAtLevel(baseStatRequiredForFirstEnhancement + (Game.current.enhanceLevels[attributePanel.index] * statRequiredPerEnhancement))) * 2.5) * sealCostFraction;

            //Min cost is 1
            if (totalCost < 1)
            {
                totalCost = 1;
            }

            return totalCost;
        }
    }
    /// <summary>
    /// Stat effect factor shown in the popup that Start builds for attributes other than LUK, AGI
    /// and INT.
    /// </summary>
    public static int StatMultiplier { get => 2; }
    /// <summary>
    /// INT's factor in the same popup text.
    /// </summary>
    public static float StatMultiplierINT { get => 1.20f; }
    
    /// <summary>
    /// Returns 1 for both n = 0 and n = 1, then iterates. Example: n = 5 steps through 2, 3, 5 and
    /// 8 and returns 8, which matches the level table below.
    /// </summary>
    private int Fibonacci(int n)
    {
        if (n <= 1)
            return 1;

        int prev = 1, curr = 1;
        for (int i = 2; i <= n; i++)
        {
            int next = prev + curr;
            prev = curr;
            curr = next;
        }

        return curr;
    }

    /// <summary>
    /// Fibonacci cost with the Shadow_Seeker percentage taken off and the result rounded. Example:
    /// level 10 with a power of 20 gives 89 * 0.8 = 71.2, which rounds to 71.
    /// </summary>
    private int darkMatterCostFibonacci
    {
        get
        {
            //Level 0   = 1
            //Level 1   = 1
            //Level 2   = 2
            //Level 3   = 3
            //Level 4   = 5
            //Level 5   = 8
            //Level 6   = 13
            //Level 7   = 21
            //Level 8   = 34
            //Level 9   = 55
            //Level 10  = 89
            //Level 11  = 144
            //Level 12  = 233
            //Level 13  = 377
            //Level 14  = 610
            //Level 15  = 987
            //Level 16  = 1597
            //Level 17  = 2584
            //Level 18  = 4181
            //Level 19  = 6765
            
            int level = Game.current.enhanceLevels[attributePanel.index];
            return Mathf.RoundToInt(Fibonacci(level) * (1f - Perks.instance.GetPerkPower3(SkillId.Shadow_Seeker) / 100f));
        }
    }

    private int darkMatterCost
    {
        get
        {
            int level = Game.current.enhanceLevels[attributePanel.index];
            // The Fibonacci value is computed on every call and is replaced when the level is
            // above 19.
            int result = darkMatterCostFibonacci;
            if (level > 19)
            {
                // Example: level 21 gives 8000 + 2 * 4000 = 16000, before the discount.
                result = 8000 + ((level - 19) * 4000);
            }

            float discount = level > 19 ? Perks.instance.GetPerkPower3(SkillId.Shadow_Seeker) / 100f : 0f;
            // Up to level 19 the discount is already included by darkMatterCostFibonacci, so it is
            // applied here only to the linear cost above level 19.
            int folus = Mathf.RoundToInt(result * (1 - discount));
            // Rounding a discounted small cost can reach 0 (for example, 1 * 0.4 rounds to 0), so
            // at least 1 is always charged.
            if (folus < 1)
            {
                folus = 1;
            }

            return folus;
        }
    }

    /// <summary>
    /// Used for the popup colours, the glow and the purchase check.
    /// </summary>
    private bool hasEnoughGold => Game.current.gold >= goldCost;
    /// <summary>
    /// Used only for the popup colour and the glow. The purchase loop checks dark matter through
    /// Inventory.CheckIfEnoughItems instead.
    /// </summary>
    private bool hasEnoughDarkMatter => Inventory.instance.getItemCount(ItemType.Dark_Matter) >= darkMatterCost;

    /// <summary>
    /// A click buys with isAutoBuy false. The effect line of the popup is written once here because
    /// it does not depend on the current level.
    /// </summary>
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickedBtn(false);
        });

        if (attributePanel.attributeType == AttributeType.LUK)
        {
            // LUK shows its crit rate gain per enhancement.
            popupScript.body = LoadGeneralStrings.GetKey("Crit Rate") + " +" + Turtle.CritRatePerLukEnhance + "%";
        }
        else if (attributePanel.attributeType == AttributeType.AGI)
        {
            // AGI shows its extra hit chance gain per enhancement.
            popupScript.body = LoadGeneralStrings.GetKey("Extra Hit Chance") + " +" + Turtle.ExtraHitPercentPerAgiEnhance + "%";
        }
        else
        {
            // Every other attribute shows a stat multiplier: 1.2 for INT, 2 for the rest.
            popupScript.body = string.Format(LoadMessageStrings.GetKey("x{0} stat effect"), attributePanel.attributeType == AttributeType.INT ? StatMultiplierINT : StatMultiplier);
        }

        //Extra formatting.
        popupScript.body = "<size=120%><b><color=#ffaaff>" + popupScript.body + "</color></b></size>";
    }

    /// <summary>
    /// Tries 10 purchases when shift is held or during auto buy, and 1 otherwise. Once a check
    /// fails, nothing in the loop changes its inputs, so the remaining iterations buy nothing.
    /// </summary>
    public void ClickedBtn(bool isAutoBuy)
    {
        int purchaseAmount = Game.isHoldingShift || isAutoBuy ? 10 : 1;
        int purchaseCount = 0;

        for (int i = 0; i < purchaseAmount; i++)
        {
            // hasStatRequirement is the value cached by the last ManualSlowUpdate. Because of
            // short-circuit evaluation, the dark matter check runs only when gold and stat both
            // pass.
            if (hasEnoughGold && hasStatRequirement && Inventory.instance.CheckIfEnoughItems(ItemType.Dark_Matter, darkMatterCost, true, true))
            {
                // goldCost is read before the level rises, so the current level's price is
                // charged.
                Game.current.gold -= goldCost;
                Game.current.enhanceLevels[attributePanel.index]++;
                Game.current.timesEnhancedStat++;
                Game.current.timesEnhancedStatLifetime++;

                // The old maxima are saved before RecalculateStats so the increase can be
                // measured.
                double previousMaxHealth = Turtle.instance.hpBar.maxValue;
                double previousMaxMana = Turtle.instance.mpBar.maxValue;

                //Recalculate stats
                Turtle.instance.RecalculateStats();

                //Gain hp and mp equal to the increased amount.
                if (attributePanel.attributeType == AttributeType.STA)
                {
                    // STA raises max HP, and the player gains exactly the added amount.
                    Turtle.instance.hpBar.gainHealth(Turtle.instance.hpBar.maxValue - previousMaxHealth, true, false);
                }
                else if (attributePanel.attributeType == AttributeType.INT)
                {
                    // INT does the same for max MP.
                    Turtle.instance.mpBar.gainHealth(Turtle.instance.mpBar.maxValue - previousMaxMana, true, false);
                }

                // Every panel refreshes its per-level gain text, because an enhancement can change
                // those values.
                foreach (var item in UIManager.instance.attributePanelManager.attributePanels)
                {
                    item.SetStatGainPerLevelTexts();
                }

                // Updates statRequirement and hasStatRequirement for the new level, so the next
                // loop iteration checks the new level's requirement.
                ManualSlowUpdate();

                purchaseCount++;
            }
        }

        // Effects play once per click, however many levels were bought.
        if (purchaseCount > 0)
        {
            OnPurhcaseSuccessPlayParticleEffectsAndSound();
        }
    }

    /// <summary>
    /// Hides the button once LUK's omega crit rate or AGI's extra hit chance has reached 100. It
    /// also stays hidden until the furthest distance reaches 50 or the player has ascended at least
    /// once.
    /// </summary>
    public void ManualSlowUpdate()
    {
        bool available = true;
        if (attributePanel.attributeType == AttributeType.LUK && Turtle.instance.omegaCritRate >= 100)
        {
            available = false;
        }

        if (attributePanel.attributeType == AttributeType.AGI && Turtle.instance.extraHitChance >= 100)
        {
            available = false;
        }

        if (available)
        {
            if (Game.current.furthestDistance >= 50 || Game.current.ascensions > 0)
            {
                //Setup data
                statRequirement = GetStatRequirement();

                //If after adjustment is less than half of max, set to half of max
                bool has50PercentMax = false;
                // The requirement before the perk offset, because subtracting the negative offset
                // adds it back.
                int max = (statRequirement - statRequirementOffset);
                // The perk may lower the requirement to half of that value and no further.
                // Example: base 100 with a perk power of 80 gives 20 against 100 / 2 = 50, so 50
                // is used. Integer division rounds down, so 175 halves to 87.
                if (statRequirement < max / 2)
                {
                    statRequirement = max / 2;
                    has50PercentMax = true;
                }
                // Compared against the cached requirement after the half-of-max clamp.
                hasStatRequirement = Turtle.instance.stats[attributePanel.index] >= statRequirement;

                //Setup popup text
                popupScript.title = LoadGeneralStrings.GetKey("Enhance") + " Lv. " + Game.current.enhanceLevels[attributePanel.index].ToString();
                string statReq = string.Format(LoadMessageStrings.GetKey("Requires: {0}"), string.Format("<color={0}>{1} {2}</color>", hasStatRequirement ? "green" : "#ffaaaa", statRequirement, LoadGeneralStrings.GetAttributeName(attributePanel.attributeType)));
                // The single & evaluates both operands. The note appears only when the perk is
                // learned and the half-of-max clamp was applied.
                if (Perks.instance.GetSkillLevel(SkillId.Earlier_Enhancements) > 0 & has50PercentMax)
                {
                    // Shows the full requirement and the amount removed. Example: "(100-50)".
                    statReq += string.Format(" ({0}-{1})", max, max - statRequirement);
                    statReq += "<color=#ffaa00>(" + LoadGeneralStrings.GetKey("Max") + "-50%)</color>";
                }
                // The cost line colours each currency green when affordable and pink when not.
                popupScript.body2 = statReq + 
                    "\n" + LoadGeneralStrings.GetKey("Cost:") + 
                    " <color=" + (hasEnoughGold ? "green" : "#ffaaaa") + ">" + Item.GetSprite(ItemType.Gold) + " " + Game.ConvertToString(goldCost) + "</color>" +
                    "   <color=" + (hasEnoughDarkMatter ? "green" : "#ffaaaa") + ">" + Item.GetSprite(ItemType.Dark_Matter) + " " + Game.ConvertToString(darkMatterCost) + "</color>";
                

                // Glows only when the stat, gold and dark matter checks all pass.
                glowFX.SetActive(hasStatRequirement && hasEnoughGold && hasEnoughDarkMatter);
                // The tutorial ring needs the glow and at least 10 lifetime enhancements.
                tutorialRing.SetActive(glowFX.activeSelf && Game.current.timesEnhancedStatLifetime >= 10);

                //Setup graphics
                if (hasStatRequirement)
                {
                    image.sprite = defaultSprite;
                }
                else
                {
                    image.sprite = greySprite;
                }

                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
