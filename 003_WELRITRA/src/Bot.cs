/*
 * Runs each frame for a locally controlled bot in game scenes, draining its electricity, raising
 * or clearing the low-power flags and emote, and recomputing its navigation speed. The final speed
 * is the base move speed times the product of every active multiplier, with a quarter-speed
 * penalty while electricity is at zero.
 */
using UnityEngine;
using CharacterAIState = CharState;

public class Bot : CharacterBase
{
    public const float NoElectricitySpeedMult = .25f;
    [HideInInspector] public float lowPowerThreshold = 120;
    [HideInInspector] public float lowPowerVoices = 120;
    public float speedStatEquipMult;

    void Update()
    {
        if (c.isOtherPlayer || !Scenes.isGameScene)
        {
            return;
        }
        // Constantly deplete the power. When its charging via a charger, it wont get depleted.
        if (!c.isGainingPower && !c.agentAi.isBotPoweredDownDueToNoPoweredAiHub)
        {
            // There is no drain while powered down for lack of an AI hub, while gaining power, or
            // while charging at a consumer.
            if (c.agentAi.state != CharacterAIState.UsingConsumerChargingUp)
            {
                c.electricity -= Time.deltaTime * TraitBonuses.HardModeStatDepletionMult;
            }
        }
        if (c.wizardSpeedSpellDuration > 0)
        {
            c.wizardSpeedSpellDuration -= Time.deltaTime;
        }

        if (c.electricity < lowPowerThreshold && !c.hasLowPower)
        {
            // The flag makes the emote show only once per drop below the threshold, not on every
            // frame.
            c.hasLowPower = true;
            c.chatBubble.emoteLocal(18, 5);
        }
        else if (c.electricity >= lowPowerThreshold)
        {
            c.hasLowPower = false;
            c.chatBubble.HideBubble();
        }

        c.canPlayLowPowerVoices = c.electricity < lowPowerVoices;

        float electricityMoveDebuff = 1;

        if (c.electricity <= 0)
        {
            c.electricity = 0;
            electricityMoveDebuff = NoElectricitySpeedMult;
            // Fires on every frame the electricity stays at zero, not just on the frame it runs
            // out.
            onElectricityZero?.Invoke();
        }
        c.animator.SetBool("isLowPower", c.electricity <= 0);
        c.animator.SetBool("isUnpowered", c.agentAi.isBotPoweredDownDueToNoPoweredAiHub);

        float itemMoveMult = 1;
        if (c.carryItem.isCarryingItem)
        {
            itemMoveMult = Toolbox.instance.underwater.botCarryItemWalkSpeed;
        }

        // Each point of the equipped speed stat adds 5%, so a speed of 4 gives 1.2.
        speedStatEquipMult = 1.0f + c.equipEffects.speed * 0.05f;
        float wizardSpellSpeedMult = c.wizardSpeedSpellDuration > 0 ? c.wizardSpellSpeedMult : 1;
        productiveBuffSpeedMult = c.productiveBuffDuration > 0 ? (100 + ResearchBonuses.ProductiveBuffPercentBonus) / 100f : 1;
        c.totalSpeedMult = (Game.current.sandboxData.settlerMoveSpeedPercent / 100.0f) * c.deckSpeedMult * c.agentAi.finalSpeedMult * productiveBuffSpeedMult * speedStatEquipMult * wizardSpellSpeedMult
            * c.speedMult * Toolbox.instance.buffManager.botSpeedMult * ResearchBonuses.BotSpeedMultiplier * electricityMoveDebuff * itemMoveMult;
        c.agent.speed = c.baseMoveSpeed * c.totalSpeedMult;
    }

    public delegate void OnElectricityZero();
    public OnElectricityZero onElectricityZero;
}
