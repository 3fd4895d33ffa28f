/*
 * Drains a character's hunger, thirst, rest and happiness every frame, scaled by sandbox
 * percentages, buffs, traits, research and equipment. Each stat is clamped at zero. A stat that
 * hits zero starts a near-death timer. After 60 seconds of near death the character collapses. An
 * Alf then helps itself to food or drink from the player's inventory. Anyone else dies: every
 * human loses happiness, items are taken from the inventory, a riot fire starts, and the character
 * is removed. Start must run first, since it fixes the rest duration and disables the component
 * outside game scenes.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;


public class LoseHungerThirstHappiness : CharacterBase
{
    public float hungerRate = 1f;
    public float thirstRate = 1f;
    public float restRate = 1f;
    public float happinessRate = 1f;

    /// <summary>
    /// Seconds per point of stat lost at all multipliers 1. At 18, hunger falls from 100 to 0 in
    /// 1800 seconds.
    /// </summary>
    [Header("Game Design")]
    public float durationPerHunger = 18f;
    public float durationPerThirst = 18f;
    public float durationPerHappiness = 18f;
    [ReadOnly] public float durationPerRest = 27f;

    public float hungerPerSec
    {
        get
        {
            return (1f / durationPerHunger) * hungerRate;
        }
    }
    public float thirstPerSec
    {
        get
        {
            return (1f / durationPerThirst) * thirstRate;
        }
    }

    CarryItem carryItem;
    [Header("Death")]
    public bool canDie = false;
    /// <summary>
    /// Accumulates while starving or dehydrated, and resets to 0 on any frame with neither.
    /// </summary>
    float durationInNearDeathState = 0f;
    bool isStarving = false;
    bool isDehydrated = false;
    ItemType causeOfDeath;
    bool isDead = false;

    /// <summary>
    /// Death needs a game scene, this character's flag and the sandbox death setting.
    /// </summary>
    bool CanDie
    {
        get
        {
            return Scenes.isGameScene && canDie && Game.current.sandboxData.characterDeaths;
        }
    }
    public bool isInNearDeathState
    {
        get
        {
            return CanDie && (isStarving || isDehydrated);
        }
    }

    void Start()
    {
        carryItem = GetComponent<CarryItem>();
        if (Scenes.isGameScene)
        {
            // Rest duration is 1% of the day cycle, scaled by stimulant research and by 1.2. A
            // 600-second cycle with 50 research gives 6 × 1.5 × 1.2 = 10.8 seconds per rest point.
            float percentMoreRestRequiredFromResearch = (100f + Toolbox.instance.researchManager.GetTotalPowerOfResearch(ResearchType.V4_Stimulants)) / 100f;
            float sleepMultipleTimeOfDayCycle = 1.2f;
            this.durationPerRest = (Toolbox.instance.sun.dayNightCycleDuration / 100) * percentMoreRestRequiredFromResearch * sleepMultipleTimeOfDayCycle;
            // At day's end, a character with a vampiric buff loses a fixed amount of rest if it is
            // still day.
            Sun.instance.onEndOfDay += () =>
            {
                if (c.vampiricBuffDuration > 0 && Sun.instance.isDay)
                {
                    c.rest -= ResearchBonuses.VampireDaySleepLoss;
                }
            };
        }
        else
        {
            this.enabled = false;
        }
        // Runs after the rest duration is computed, so demo builds drain all three stats 1.5 times
        // as fast.
        if (DemoManager.isDemo)
        {
            this.durationPerHunger /= 1.5f;
            this.durationPerThirst /= 1.5f;
            this.durationPerRest /= 1.5f;
        }
    }
    void Update()
    {
        // Characters on missions, clones, drones, and a seated player lose nothing, and their
        // clamping and death checks are skipped too.
        if (c.isOnMission)
        {
            return;
        }
        if (c.isClone)
        {
            return;
        }
        if (c.characterType == CharacterType.Drone)
        {
            return;
        }
        if (Game.current == null)
        {
            return;
        }
        if (c.isPlayer && c.isSittingOnChair)
        {
            return;
        }
        float buffMult = 1f;
        // BuffManager is read only when a Toolbox exists; otherwise no buff scaling.
        if (Toolbox.instance != null)
        {
            buffMult = BuffManager.instance.settlerStatDepletionMult;
        }
        float depletionRateMult = Game.current.sandboxData.hungerThirstRestDepletionRateSettlersPercent / 100f;
        if (c.isPlayer)
        {
            depletionRateMult = Game.current.sandboxData.hungerThirstRestDepletionRatePlayerPercent / 100f;
        }
        // All depletion pauses while a building restores a stat or an ice cream buff runs. A bird
        // drains only while working, unless parrotsDontLoseHungerIfIdle is off. School learners
        // also pause.
        if (!c.isGainingAnyStatFromUsingBuilding && !(c.iceCreamBuffDuration > 0f))
        {
            if (!c.isBird || c.parrot.ai.isWorking || !Main.instance.gameData.parrotsDontLoseHungerIfIdle)
            {
                if ((c.canLearnNewTraitsAndLevelThemUp && c.learner.isLearningSomethingInSchool) == false)
                {
                    if (c.traitEffects && c.traitEffects.isAquaman)
                    {
                        // Aquaman keeps all four stats full each frame.
                        c.hunger = c.thirst = c.happiness = c.rest = 100f;
                    }
                    else
                    {
                        if (!c.isSkeleton)
                        {
                            float restMult = 1f;
                            if (c.hasEquipEffects)
                            {
                                // Each point of adrenalin cuts rest loss by 5%, so 4 points give
                                // 0.8.
                                restMult -= 0.05f * c.equipEffects.adrenalin;
                            }
                            float parrotHungerLossMult = 1f;
                            // Ornithologist trims 0.1 for parrots and Kewi. Parrots also subtract
                            // a research percentage, and a bird's trait multiplier scales the
                            // result. A parrot with ornithologist and 20% research gives 0.7 ×
                            // that multiplier.
                            if (c.characterType == CharacterType.Parrot || c.characterType == CharacterType.Kewi)
                            {
                                if (TraitBonuses.isOrnithologist)
                                {
                                    parrotHungerLossMult -= 0.1f;
                                }
                            }
                            if(c.characterType == CharacterType.Parrot)
                            {
                                parrotHungerLossMult -= ResearchBonuses.ParrotHungerLossRatePercentReduction / 100f;
                            }
                            if (c.parrot && c.parrot.birdTraitEffects)
                            {
                                parrotHungerLossMult *= c.parrot.birdTraitEffects.hungerLossMult;
                            }

                            c.hunger -= ((Time.deltaTime / durationPerHunger) * hungerRate * buffMult * depletionRateMult * parrotHungerLossMult) * TraitBonuses.HardModeStatDepletionMult;
                            c.thirst -= ((Time.deltaTime / durationPerThirst) * thirstRate * buffMult * depletionRateMult) * TraitBonuses.HardModeStatDepletionMult;
                            if (c.isSettler)
                            {
                                // A vampiric settler only loses rest by day. Non-settlers have
                                // rest pinned at 100.
                                if (!(c.vampiricBuffDuration > 0f) || Sun.instance.isDay)
                                {
                                    c.rest -= ((Time.deltaTime / durationPerRest) * restRate * restMult * buffMult * depletionRateMult) * TraitBonuses.HardModeStatDepletionMult; //drone and monster no rest depletion
                                }
                            }
                            else
                            {
                                c.rest = 100f;
                            }
                        }
                        // Kewi reads c.parrot.birdTraitEffects here, so a Kewi is expected to have
                        // both.
                        bool satisfiedKewi = c.characterType == CharacterType.Kewi && !c.parrot.birdTraitEffects.isLoverOrAffectedByLover && Main.instance.gameData.hasKewiTraits;
                        if (!(c.motivatedBuffDuration > 0f))
                        {
                            // Happiness drains only while carrying something, interacting, or as a
                            // satisfied Kewi, and never during a motivated buff. Whipping doubles
                            // the drain.
                            if ((carryItem && carryItem.itemTypeCarried != ItemType.NONE || c.isInteracting) || satisfiedKewi)
                            {
                                float statDepletionMult = c.durationWhipped > 0 ? 2 : 1;
                                c.happiness -= ((Time.deltaTime / durationPerHappiness) * buffMult * (Game.current.sandboxData.happinessDepletionRatePercent / 100f) * statDepletionMult * happinessRate) * TraitBonuses.HardModeStatDepletionMult;
                            }
                        }
                    }
                }
            }
        }

        // Hunger is set to exactly 0, so continued depletion pushes it below again next frame and
        // the timer keeps growing. At exactly 0, neither branch runs and the flag is left as it
        // was.
        if (c.hunger < 0f) //starving
        {
            c.hunger = 0f;
            if (CanDie)
            {
                causeOfDeath = ItemType.HungryStarving;
                durationInNearDeathState += Time.deltaTime;
                if (!isStarving && CanDie)
                {
                    isStarving = true;
                    Chat.instance.displayMessage(c.charName + " " + LoadMessageStrings.GetKey("isStarvingTheyMayNotMakeIt"));
                }
            }
        }
        else if(c.hunger > 0f)
        {
            isStarving = false;
        }
        if (c.thirst < 0f)
        {
            c.thirst = 0f;
            if (CanDie)
            {
                causeOfDeath = ItemType.Thirst;
                // Starving and dehydrated at once adds deltaTime twice per frame, so the 60-second
                // limit is reached in 30 seconds.
                durationInNearDeathState += Time.deltaTime;
                if (!isDehydrated)
                {
                    isDehydrated = true;
                    Chat.instance.displayMessage(c.charName + " " + LoadMessageStrings.GetKey("isDehydratedTheyMayNotMakeIt"));
                }
            }
        }
        else if (c.thirst > 0f)
        {
            isDehydrated = false;
        }

        if (c.happiness < 0f)
        {
            c.happiness = 0f;
        }
        if (c.rest < 0f)
        {
            c.rest = 0f;
        }

        if (!isInNearDeathState)
        {
            durationInNearDeathState = 0f;
        }

        if (CanDie && durationInNearDeathState >= 60f && !isDead)
        {
            Collapse();
        }
    }
    /// <summary>
    /// Cause is recomputed here, with thirst taking precedence over hunger.
    /// </summary>
    void Collapse()
    {
        //Determine cause of death
        causeOfDeath = ItemType.HungryStarving;
        if (c.thirst <= 0f)
        {
            causeOfDeath = ItemType.Thirst;
        }

        // An Alf is never marked dead or removed. It tries a cooked meal, then a potion, for
        // hunger (happiness -5), or scum for thirst (-2). Once fed, its flag clears and the timer
        // resets.
        if(c.IsAlf)
        {
            const int happinessPenalty = 5;
            const int happinessPenaltyPotion = 2;
            if (causeOfDeath == ItemType.HungryStarving)
            {
                if(Inventory.instance.CheckIfEnoughItems(ItemType.CookedMeal, 1, false, true))
                {
                    c.hunger += Toolbox.HUNGER_RESTORED_PER_MEAL; //full hunger, own food
                    string msg = string.Format(LoadMessageStrings.GetKey("was starving and stole your"), c.displayName, string.Format("{0}. -{1} {2}", Item.GetNameAndSprite(ItemType.CookedMeal), happinessPenalty, LoadGeneralStrings.GetKey("Happiness")));
                    Chat.instance.displayMessage(msg);
                    c.happiness -= happinessPenalty;
                }
                else if(Inventory.instance.CheckIfEnoughItems(ItemType.Potion, 1, false, true))
                {
                    c.hunger += Inventory.instance.getItemData(ItemType.Potion).HungerRestored; //full hunger
                    string msg = string.Format(LoadMessageStrings.GetKey("was starving and stole your"), c.displayName, string.Format("{0}. -{1} {2}", Item.GetNameAndSprite(ItemType.Potion), happinessPenalty, LoadGeneralStrings.GetKey("Happiness")));
                    Chat.instance.displayMessage(msg);
                    c.happiness -= happinessPenalty;
                }
            }
            else if(causeOfDeath == ItemType.Thirst)
            {
                if(Inventory.instance.CheckIfEnoughItems(ItemType.ThirstQuenchingScum, 1, false, true))
                {
                    c.thirst += Inventory.instance.getItemData(ItemType.ThirstQuenchingScum).ThirstRestored;
                    string msg = string.Format(LoadMessageStrings.GetKey("got dehydrated and stole your"), c.displayName, string.Format("{0}. -{1} {2}", Item.GetNameAndSprite(ItemType.ThirstQuenchingScum), happinessPenaltyPotion, LoadGeneralStrings.GetKey("Happiness")));
                    Chat.instance.displayMessage(msg);
                    c.happiness -= happinessPenaltyPotion;
                }
            }
        }
        else
        {
            c.animator.Play("PassedOut");
            const int maxHappinessPenalty = 10; //on very large sim, 50-90 happiness drop for everyone
            // One point per five humans, rounded up and capped at 10. For example, 23 humans give
            // ceil(4.6) = 5, and 80 give 10.
            int happinessPenalty = Mathf.CeilToInt(Toolbox.instance.characterManager.humanCount / 5f);
            if (happinessPenalty > maxHappinessPenalty)
            {
                happinessPenalty = maxHappinessPenalty;
            }

            // Causes other than these two leave the name empty.
            string nameOfDeathCause = "";
            switch (causeOfDeath)
            {
                case ItemType.HungryStarving:
                    nameOfDeathCause = LoadMessageStrings.GetKey("starvation");
                    break;
                case ItemType.Thirst:
                    nameOfDeathCause = LoadMessageStrings.GetKey("thirst");
                    break;
            }

            string deathMessage = string.Format(LoadMessageStrings.GetKey("died of"), c.displayName, nameOfDeathCause) + //including display prefix
                string.Format("-{0} {1}", happinessPenalty, LoadMessageStrings.GetKey("Happiness"));
            SettlerNotes.instance.AddEntry(deathMessage, Chat.MessageType.Death);
            Logbook.instance.AddEntry(deathMessage, Chat.MessageType.Death);

            //Save as dead settler
            Game.current.deadSettlers.Add(new DeadSettlerData(c.displayName, causeOfDeath, c.isMale, c.age));

            //Apply happiness penalty
            foreach (Character character in Toolbox.instance.characterManager.characters)
            {
                if (character.isHuman)
                {
                    character.happiness -= happinessPenalty;
                }
            }

            StealItemsFromPlayerInventory(c);

            Toolbox.instance.riotManager.SetRandomBuildingOnRiotFire();

            // Set before removal, so Update never calls Collapse a second time.
            isDead = true;
            Toolbox.instance.characterManager.RemoveCharacter(c);
        }
    }
    /// <summary>
    /// Takes items from the player's inventory worth 20 plus one per human, in inventory order, and
    /// returns what was taken. Only sellable items with positive trade value count. Each item takes
    /// ceil(budget / value) units, capped at the stock. For example, a budget of 30 against an item
    /// worth 8 with 10 in stock takes 4, leaving -2, so the loop stops. With only 2 in stock, it
    /// takes 2 and carries 14 forward.
    /// </summary>
    public static List<CostData> StealItemsFromPlayerInventory(Character thief)
    {
        List<CostData> itemsStolen = new List<CostData>();
        float valueStolen = 20 + CharacterManager.instance.humanCount; //$20 base +$1 per pop 
        for (int a = 0; a < Inventory.instance.items.Count; a++)
        {
            ItemData item = Inventory.instance.getItemData(Inventory.instance.items[a].itemType);
            if (valueStolen > 0)
            {
                if (item.canBeSold && item.tradeValue > 0)
                {
                    int itemsToDrop = Mathf.CeilToInt(valueStolen / item.tradeValue);
                    int invItemCount = Inventory.instance.getItemCount(item.itemType);
                    if (itemsToDrop > invItemCount)
                    {
                        itemsToDrop = invItemCount;
                    }
                    valueStolen -= itemsToDrop * item.tradeValue;


                    if ((bool)Chat.instance)
                    {
                        Chat.instance.displayMessage(11, Chat.MessageType.Death, new string[] { thief.displayName, itemsToDrop.ToString() + " " + Item.GetSprite(item.itemType) });
                    }

                    itemsStolen.Add(new CostData(item.itemType, itemsToDrop));
                    Inventory.instance.RemoveItem(item.itemType, itemsToDrop);

                    if (valueStolen <= 0)
                    {
                        break;
                    }
                }
            }
        }
        return itemsStolen;
    }

    /// <summary>
    /// Bypasses CanDie and the 60-second timer.
    /// </summary>
    public void Kill()
    {
        Collapse();
    }
}
