/*
 * Per-frame upkeep for a human across the game, building manager, main menu and boathouse scenes,
 * all done through state held on c. In the game scene, Update counts down buff timers. For
 * non-player humans it also calls PassOut when rest reaches zero, rebuilds the total speed
 * multiplier from many factors, and feeds that result into the animator's Forward value and the
 * nav agent's speed. For every human not flagged isOtherPlayer, it ticks interaction cooldowns and
 * raises the sleepy, unhappy, hungry and thirsty flags once each time their thresholds are
 * crossed. StopPassingOut reverses the flag, collider, animation and AI pause that PassOut sets.
 */
using NaughtyAttributes;
using UnityEngine;

public class Human : CharacterBase
{
    /// <summary>
    /// Read-only in the inspector. Update rewrites these speed factors and multiplies them into
    /// c.totalSpeedMult.
    /// </summary>
    [ReadOnly]
    public float traitSpeedMult;
    [ReadOnly]
    public float underwaterSpeed;
    [ReadOnly]
    public float fountainSpeedMult;
    [ReadOnly]
    public float speedStatEquipMult;
    [ReadOnly]
    public float iceCreamBuffSpeedMult;
    [ReadOnly]
    public float whippedSpeedMult;
    [ReadOnly]
    public CharState previousCharStateBeforeFainting;

    /// <summary>
    /// Only in the game scene, and only when c.needsHouse is set, a new instance adds one People
    /// resource and shows notification 4 if it has not been seen yet.
    /// </summary>
    private void Start() {
        if (Scenes.isGameScene && c.needsHouse) {
            Toolbox.instance.resourceManager.gainResource(ResourceType.People, 1);
            Toolbox.instance.notificationManager.DisplayIfNotYetSeen(4);
        }
    }

    /// <summary>
    /// Lays the character down and pauses its AI when rest runs out. Update calls it only while
    /// c.isPassedOut is false, so it runs once per faint.
    /// </summary>
    private void PassOut()
    {
        c.isPassedOut = true;
        c.animator.Play("PassedOut");
        // CapsuleCollider.direction 2 is the Z axis, so the capsule lies flat with an offset
        // center. StopPassingOut restores direction 1 (Y) and the upright center.
        c.capsuleCollider.direction = 2;
        c.capsuleCollider.center = new Vector3(-0.75f, 0.0f, 0.5f);
        float statAmount = 0.8f;
        float num = 50f;
        // 50 / 0.8 = 62.5, which is passed to gainStat as the first argument, with 50 as the
        // third.
        float finalAmount = num / statAmount;
        c.gainStat(finalAmount, ItemType.Health, num, false);
        // Drops an in-progress trip to a rock before the AI is paused.
        if (c.agentAi.currentDestination != null && c.agentAi.currentDestination.data.isRock)
            c.agentAi.StopGoingToInteractWithRock();
        c.agentAi.PauseAI();
        string str1 = "";
        string str2 = c.isMale ? "him" : "her";
        string str3 = c.isMale ? "he" : "she";
        // Random.Range with ints excludes the upper bound, so one of cases 0 to 3 is always picked
        // and str1 is always filled.
        switch (Random.Range(0, 4))
        {
            case 0:
                str1 = c.displayName + " passed out from sleep deprivation. The ground isn't comfy but it's a place to sleep.";
                break;
            case 1:
                // Uses "Another settler" when more than one human exists; otherwise the player is
                // addressed as "You".
                str1 = c.displayName + " passed out from sleep deprivation. " + (Toolbox.instance.characterManager.humanCount > 1 ? "Another settler" : "You") + " tried to slap " + str2 + " awake, but " + str3 + " is out cold.";
                break;
            case 2:
                str1 = c.displayName + " passed out from sleep deprivation. " + (c.isMale ? "He" : "She") + " was just working too dang hard.";
                break;
            case 3:
                str1 = c.displayName + " passed out from sleep deprivation. A bucket of water was dumped on " + str2 + ", but it was no use.";
                break;
        }
        // The message is written in English only, so other languages skip the logbook entry
        // entirely.
        if (!Game.IsEnglish)
            return;
        Logbook.instance.AddEntry(str1, Chat.MessageType.PassedOut);
    }

    /// <summary>
    /// Undoes the pose and AI pause set by PassOut. Update never calls it, so the faint lasts until
    /// some other caller ends it.
    /// </summary>
    public void StopPassingOut()
    {
        c.isPassedOut = false;
        c.agentAi.ResumeAI();
        c.capsuleCollider.center = new Vector3(0.0f, 1f, 0.0f);
        c.capsuleCollider.direction = 1;
        c.animator.Play("Grounded", -1, 0.0f);
        c.carryItem.UpdateAnimatorCarryWeight();
    }

    private void Update()
    {
        // Humans flagged isOtherPlayer are skipped entirely, and none of their state is ticked
        // here.
        if (c.isOtherPlayer)
            return;
        // Dancing trades hunger for happiness at 0.5 per second each.
        if (c.isDancing && Scenes.isGameScene)
        {
            c.hunger -= Time.deltaTime * 0.5f;
            c.happiness += Time.deltaTime * 0.5f;
        }
        // Captured before the countdown below, so the vampiric branch can tell that the buff
        // expired on this exact frame and recalculate traits only once.
        this.hasVampiricBuff = c.vampiricBuffDuration > 0.0f;
        if (c.iceCreamBuffDuration > 0.0f)
            c.iceCreamBuffDuration -= Time.deltaTime;
        if (c.productiveBuffDuration > 0.0f)
            c.productiveBuffDuration -= Time.deltaTime;
        if (c.motivatedBuffDuration > 0.0f)
            c.motivatedBuffDuration -= Time.deltaTime;
        if (c.vampiricBuffDuration > 0.0f)
        {
            c.vampiricBuffDuration -= Time.deltaTime;
            if (this.hasVampiricBuff && c.vampiricBuffDuration <= 0.0f)
                c.traitEffects.RecalculateFinalTraits();
        }
        if (c.wizardSpeedSpellDuration > 0.0f)
            c.wizardSpeedSpellDuration -= Time.deltaTime;
        if (c.durationWhipped > 0.0f)
            c.durationWhipped -= Time.deltaTime;
        if (Scenes.isGameScene)
        {
            // Speed, animation and pass-out logic run only for non-player humans. The cooldowns
            // and need flags further down run for players too.
            if (!c.isPlayer)
            {
                // At zero rest, any interaction is stopped first and then PassOut runs; the
                // isPassedOut check stops it from repeating every frame.
                if (c.rest <= 0.0f)
                {
                    if (c.isInteracting)
                        c.StopInteracting();
                    if (!c.isPassedOut)
                        PassOut();
                }
                this.fountainSpeedMult = 1f;
                if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Sushis))
                {
                    // Happiness is rounded down to a multiple of 5 and read as a percent. For
                    // example, happiness 47 gives 45, so the multiplier is 1.45. Without the
                    // research, happinessSpeedMult keeps its previous value.
                    c.happinessSpeedMult = Mathf.FloorToInt(c.happiness / 5f) * 5;
                    c.happinessSpeedMult = 1f + c.happinessSpeedMult / 100f;
                }
                // Takes the strongest bonus among working fountains in range, not their sum.
                // Fountains at 20% and 30% give 1.3.
                foreach (BuildingScript sushiFountain in Toolbox.instance.buildingManager.sushiFountains)
                {
                    if (sushiFountain.state == BuildingScript.BuildingState.Working && Toolbox.instance.buildingManager.CheckIfNearbyBuilding(base.transform.position, sushiFountain, sushiFountain.fountainRange, false))
                        this.fountainSpeedMult = Mathf.Max(this.fountainSpeedMult, 1f + sushiFountain.fountainAdditiveSpeedPercent / 100f);
                }
                this.traitSpeedMult = 1f;
                // The day-only trait bonus is read as a percent, so a bonus of 10 gives 1.1.
                if (Toolbox.instance.sun.isDay && c.traitEffects.dayMoveSpeedBonus > 0.0f)
                    this.traitSpeedMult += c.traitEffects.dayMoveSpeedBonus / 100f;
                this.underwaterSpeed = 1f;
                if (c.isUnderwater)
                    this.underwaterSpeed = Toolbox.instance.underwater.humanUnderwaterWalkSpeed;
                c.fatigueSpeedMult = 1f;
                // Speed stays normal only when the human is neither fatigued nor below 5
                // happiness. Otherwise, injured humans move at 0.5 without the layer-1 overlay,
                // and others move at 0.7 with layer 1 fully weighted.
                if (!c.isFatigued && c.happiness >= 5.0f)
                {
                    c.animator.SetLayerWeight(1, 0.0f);
                }
                else if (c.isInjured)
                {
                    c.animator.SetLayerWeight(1, 0.0f);
                    c.fatigueSpeedMult = 0.5f;
                }
                else
                {
                    c.animator.SetLayerWeight(1, 1f);
                    c.fatigueSpeedMult = 0.7f;
                }
                // A passed-out human has animator layers 1 and 2 cleared, whatever the branch
                // above chose.
                if (c.isPassedOut)
                {
                    c.animator.SetLayerWeight(1, 0.0f);
                    c.animator.SetLayerWeight(2, 0.0f);
                }
                // Each point of the equipment speed stat adds 5%, so speed 4 gives 1.2.
                this.speedStatEquipMult = 1f + c.equipEffects.speed * 0.05f;
                this.iceCreamBuffSpeedMult = c.iceCreamBuffDuration > 0.0f ? (100f + ResearchBonuses.IceCreamSpeedPercentAdded) / 100f : 1f;
                this.productiveBuffSpeedMult = c.productiveBuffDuration > 0.0f ? (100 + ResearchBonuses.ProductiveBuffPercentBonus) / 100f : 1f;
                float num2 = c.wizardSpeedSpellDuration > 0.0f ? c.wizardSpellSpeedMult : 1f;
                // All factors multiply together, so any single 0 stops the human. At this point
                // whippedSpeedMult still holds the value set on the previous frame.
                c.totalSpeedMult = Game.current.sandboxData.settlerMoveSpeedPercent / 100f * c.deckSpeedMult * c.agentAi.finalSpeedMult * this.whippedSpeedMult * this.iceCreamBuffSpeedMult * this.productiveBuffSpeedMult * this.speedStatEquipMult * num2 * c.fatigueSpeedMult * c.speedMult * c.happinessSpeedMult * Toolbox.instance.buffManager.settlerSpeedMult * ResearchBonuses.SettlerSpeedMultiplier * this.traitSpeedMult * this.fountainSpeedMult * this.underwaterSpeed;
                // While whipped, speed is lifted to a floor of 2.2. A product of 1.1 gives
                // whippedSpeedMult 2, and the multiply below then yields 2.2. Products already at
                // 2.2 or more are left as they are.
                if (c.durationWhipped > 0.0f && c.totalSpeedMult < 2.2f)
                    this.whippedSpeedMult = 2.2f / c.totalSpeedMult;
                else
                    this.whippedSpeedMult = 1f;
                c.totalSpeedMult *= this.whippedSpeedMult;
                if (c.isInteracting)
                    c.animator.SetLayerWeight(1, 0.0f);
                // The homeless emote takes precedence over the injured one. The injured emote, 16,
                // is hidden once the injury clears.
                if (c.isHomeless)
                    c.chatBubble.emoteLocal(14, 0.1f);
                else if (c.isInjured)
                    c.chatBubble.emoteLocal(16, 0.1f);
                if (!c.isInjured && c.chatBubble.IsEmoting(16))
                    c.chatBubble.HideBubble();
                c.animator.SetBool("isInjured", c.isInjured);
                if (c.isInjured)
                {
                    // Speed's effect on the walk animation is halved: a total of 2.2 gives 1.6, so
                    // an injured Forward is 0.6 × 1.6 = 0.96. Only the master or a single player
                    // writes Forward.
                    float num3 = 1f + (c.totalSpeedMult - 1f) / 2f;
                    float num4 = 0.6f;
                    if (PhotonManager.IsMasterOrSinglePlayer)
                        c.animator.SetFloat("Forward", c.agentAi.remainingDistance > 0.1f ? num4 * num3 : 0.0f);
                }
                else
                {
                    float num3 = 1f + (c.totalSpeedMult - 1f) / 2f;
                    // Uninjured humans also need real agent velocity before Forward is raised, and
                    // then it is set to 0.5 times the halved multiplier.
                    if (PhotonManager.IsMasterOrSinglePlayer)
                        c.animator.SetFloat("Forward", c.agent.velocity.sqrMagnitude > 0.01f && c.agentAi.remainingDistance > 0.1f ? 0.5f * num3 : 0.0f);
                }
                // With root motion off, the agent speed carries the full multiplier. With root
                // motion on, it uses the base speed, tripled while injured.
                if (!c.animator.applyRootMotion)
                    c.agent.speed = c.agentAi.baseSpeed * c.totalSpeedMult;
                else if (c.isInjured)
                    c.agent.speed = c.agentAi.baseSpeed * 3f;
                else
                    c.agent.speed = c.agentAi.baseSpeed;
                c.accessoryManager.UpdateHelmetVisibility();
                // Hides this human's bubble when it is underwater while the player's character is
                // on land.
                if (Toolbox.instance.player.character.isOnLand && c.isUnderwater)
                    c.chatBubble.HideBubble();
            }
            // Cooldowns count down every frame and can go negative. Six of them are clamped at the
            // floors set below.
            c.eatCooldown -= Time.deltaTime;
            c.drinkCooldown -= Time.deltaTime;
            c.barCooldown -= Time.deltaTime;
            c.prayCooldown -= Time.deltaTime;
            c.slideCooldown -= Time.deltaTime;
            c.danceCooldown -= Time.deltaTime;
            c.rideBullCooldown -= Time.deltaTime;
            c.gazeboCooldown -= Time.deltaTime;
            if (c.barCooldown < -60.0f)
                c.barCooldown = -60f;
            if (c.prayCooldown < -120.0f)
                c.prayCooldown = -120f;
            if (c.danceCooldown < -384.0f)
                c.danceCooldown = -384f;
            if (c.rideBullCooldown < -576.0f)
                c.rideBullCooldown = -576f;
            if (c.slideCooldown < -384.0f)
                c.slideCooldown = -384f;
            if (c.gazeboCooldown < -19.2f)
                c.gazeboCooldown = -19.2f;
            // Each need flag is set once, with a 5-second emote, when its value drops below the
            // threshold. It clears only when the value returns to the threshold or above. Sleepy
            // and unhappy are raised only for settlers.
            if (c.rest < 13.0f && !c.isSleepy && c.isSettler)
            {
                c.isSleepy = true;
                c.chatBubble.emoteLocal(17, 5f);
            }
            else if (c.rest >= 13.0f)
            {
                c.isSleepy = false;
            }
            if (c.happiness < 5.0f && !c.isUnhappy && c.isSettler)
            {
                c.isUnhappy = true;
                c.chatBubble.emoteLocal(1, 5f);
            }
            else if (c.happiness >= 5.0f)
            {
                c.isUnhappy = false;
            }
            // Hungry and thirsty are raised for any human here, but the first-time notification is
            // shown only for settlers.
            if (c.hunger < 20.0f && !c.isHungry)
            {
                c.isHungry = true;
                c.chatBubble.emoteLocal(2, 5f);
                if (c.isSettler)
                    Toolbox.instance.notificationManager.DisplayIfNotYetSeen(5);
            }
            else if (c.hunger >= 20.0f)
            {
                c.isHungry = false;
            }
            if (c.thirst < 20.0f && !c.isThirsty)
            {
                c.isThirsty = true;
                c.chatBubble.emoteLocal(5, 5f);
                if (c.isSettler)
                    Toolbox.instance.notificationManager.DisplayIfNotYetSeen(7);
            }
            else if (c.thirst >= 20.0f)
            {
                c.isThirsty = false;
            }
        }
        else
        {
            // Outside the game scene, only the Forward animation value is driven, plus agent speed
            // in the building manager scene; players are ignored.
            if (Scenes.isBuildingManagerScene && !c.isPlayer)
            {
                // The building manager scene uses only deckSpeedMult. A value of 1.4 gives an
                // agent speed of 1.4 × base and a Forward of 0.5 × 1.2 = 0.6.
                c.totalSpeedMult = c.deckSpeedMult;
                c.agent.speed = c.agentAi.baseSpeed * c.totalSpeedMult;
                float num = 1f + (c.totalSpeedMult - 1f) / 2f;
                c.animator.SetFloat("Forward", c.agentAi.remainingDistance > 0.1f ? num * 0.5f : 0.0f);
            }
            else if (Scenes.isMainMenu && !c.isPlayer)
            {
                c.animator.SetFloat("Forward", c.agentAi.remainingDistance > 0.1f ? 0.5f : 0.0f);
            }
            else if (Scenes.isBoathouseScene && !c.isPlayer)
            {
                if (c.isHomeless)
                    c.chatBubble.emoteLocal(24, 0.1f);
                // The boathouse reads its distance from bhAgentAi rather than agentAi.
                c.animator.SetFloat("Forward", c.bhAgentAi.remainingDistance > 0.1f ? 0.5f : 0.0f);
            }
            else
            {
                if (c.isPlayer)
                    return;
                // An infinite remaining distance counts as not moving.
                c.animator.SetFloat("Forward", c.agentAi.remainingDistance > 0.1f && c.agentAi.remainingDistance < float.PositiveInfinity ? 0.5f : 0.0f);
            }
        }
    }

    /// <summary>
    /// Set each frame from vampiricBuffDuration before that duration is decremented.
    /// </summary>
    private bool hasVampiricBuff;
}
