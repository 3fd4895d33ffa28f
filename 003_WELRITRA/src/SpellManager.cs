/*
 * Controls timed spell effects. Most spells are toggles: they flip a flag and apply or undo an
 * effect on the local player, the characters, the parrots or the buildings. When a toggle switches
 * on, it schedules its own call again after spellDuration seconds, which switches it back off. A
 * per-spell cast counter in spellCasts lets a scheduled revert notice that the spell was cast
 * again in the meantime and skip itself. TransformIntoSelectedCharacter and SacrificeNewestSettler
 * are one-shot actions with no timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class SpellManager : Singleton<SpellManager>
{
    public SpawnObjects spawnDucks;
    
    /// <summary>
    /// Seconds a toggled spell stays on before its scheduled call turns it off again.
    /// </summary>
    float spellDuration = 60;
    public bool isHallucinating { get; private set; }
    bool isBigHeadMode, 
         isBuildingsDancing, 
         isGiantSettlersAndBots, 
         giantBirdsAndPoopMode, 
         isDiarrhea, 
         isRainingDucks, 
         isZeus,
         isWraith;

    /// <summary>
    /// Keyed by method-group delegates; Action delegates compare equal when they wrap the same
    /// method on the same target, so each spell keeps a single counter.
    /// </summary>
    Dictionary<Action, int> spellCasts = new Dictionary<Action, int>();

    void Start() {
        
    }

    /// <summary>
    /// Runs the action once after the delay in seconds, unless it was called again meanwhile.
    /// </summary>
    IEnumerator InvokeFunctionAfterDelay(Action action, float delay) {
        // Example: Wraith cast at t=0 records count 1 and schedules a revert for t=60. If it is
        // cast again at t=30 (count 2, switching it off), then at t=60 the count no longer matches
        // and the revert is skipped.
        int cast = CastCount(action);
        yield return new WaitForSeconds(delay);
        if (CastCount(action) == cast) {
            action();
        }
    }

    int CastCount(Action spell) {
        int count;
        // A missing key leaves count at 0, so a spell that was never cast reads as zero.
        spellCasts.TryGetValue(spell, out count);
        return count;
    }

    void CountCast(Action spell) {
        // Each toggle calls this before flipping its flag, so any revert still pending from an
        // earlier cast sees the count change.
        spellCasts[spell] = CastCount(spell) + 1;
    }

    [Button]
    public void TestSpell() {


    }

    [Button]
    public void Wraith() {
        CountCast(Wraith);
        isWraith = !isWraith;
        if (isWraith) {
            PlayerManager.LocalPlayerInstance.playerScript.jetpack.Fly(true);
        }
        else {
            PlayerManager.LocalPlayerInstance.playerScript.jetpack.StopFlying();
        }
        // Only the switch-on path schedules a revert; the revert re-enters this method, flips the
        // flag back and stops flying.
        if (isWraith) {
            StartCoroutine(InvokeFunctionAfterDelay(Wraith, spellDuration));
        }
    }

    [Button]
    public void Zeus() {
        CountCast(Zeus);
        isZeus = !isZeus;
        
        // Started on both toggles. When switching off, the loop condition is already false, so the
        // new coroutine ends at once; a running one stops at its next check.
        StartCoroutine(StrikeLightingRegularlyCR());

        if (isZeus) {
            StartCoroutine(InvokeFunctionAfterDelay(Zeus, spellDuration));
        }
    }

    [Button]
    public void Hallucinate() {
        CountCast(Hallucinate);
        isHallucinating = !isHallucinating;
        if (isHallucinating) {
            // Switching off only clears the flag; hunger and thirst are not restored.
            PlayerManager.LocalPlayerInstance.playerScript.character.hunger = PlayerManager.LocalPlayerInstance.playerScript.character.thirst = 0;

            StartCoroutine(InvokeFunctionAfterDelay(Hallucinate, spellDuration));
        }
    }

    IEnumerator StrikeLightingRegularlyCR() {
        while (isZeus) {
            // One strike attempt every 0.2 to 0.5 seconds, roughly two to five per second.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
            var nearestBuilding = BuildingManager.instance.GetNearestBuildingThatIsNotOnFire(3);
            // No building may qualify, and then this tick strikes nothing.
            if (nearestBuilding != null) {
                Toolbox.instance.dayNightManager.lightningStrikeBuilding(nearestBuilding.arrayIndex);
            }
        }
    }

    [Button]
    public void RainingDucks() {
        CountCast(RainingDucks);
        isRainingDucks = !isRainingDucks;
        // The duck spawner's active state simply mirrors the flag.
        spawnDucks.gameObject.SetActive(isRainingDucks);

        if (isRainingDucks) {
            // The achievement is requested on every switch-on, not only the first.
            AchievementManager.instance.GainAchievement(AchievementType.RainingDucks);
            StartCoroutine(InvokeFunctionAfterDelay(RainingDucks, spellDuration));
        }
    }

    [Button]
    public void BigHeadMode() {
        CountCast(BigHeadMode);
        isBigHeadMode = !isBigHeadMode;
        foreach (var character in CharacterManager.instance.characters) {
            if (character.rig != null) {
                // Heads go to scale 2 while the spell is on and 1.1 when it is reverted;
                // characters without a rig are skipped.
                character.rig.SetHeadScale(isBigHeadMode ? 2 : 1.1f);
            }
        }

        if (isBigHeadMode) {
            StartCoroutine(InvokeFunctionAfterDelay(BigHeadMode, spellDuration));
        }
    }

    [Button]
    public void GiantBirdsAndPoop() {
        CountCast(GiantBirdsAndPoop);
        giantBirdsAndPoopMode = !giantBirdsAndPoopMode;
        foreach (var parrot in Toolbox.instance.birdManager.allParrots) {
            // Parrots double from 0.35 to 0.7 scale and poop only while the spell is on.
            parrot.transform.localScale = Vector3.one * (giantBirdsAndPoopMode ? 0.7f : 0.35f);
            parrot.ai.isPooping = giantBirdsAndPoopMode;
        }

        if (giantBirdsAndPoopMode) {
            StartCoroutine(InvokeFunctionAfterDelay(GiantBirdsAndPoop, spellDuration));
        }
    }

    public void Diarrhea() {
        CountCast(Diarrhea);
        isDiarrhea = !isDiarrhea;
        foreach (var settler in CharacterManager.instance.characters) {
            // Only non-bot characters are affected.
            if (!settler.isBot) {
                settler.agentAi.isPooping = isDiarrhea;
            }
        }

        if (isDiarrhea) {
            StartCoroutine(InvokeFunctionAfterDelay(Diarrhea, spellDuration));
        }
    }

    [Button]
    public void GiantSettlersAndBots() {
        CountCast(GiantSettlersAndBots);
        isGiantSettlersAndBots = !isGiantSettlersAndBots;
        foreach (var character in CharacterManager.instance.characters) {
            if (isGiantSettlersAndBots) {
                character.transform.localScale = Vector3.one;
                if (character.animator) {
                    // Characters grow to full scale and animate at a quarter speed; the revert
                    // puts back 0.35 scale and normal speed.
                    character.animator.speed = 0.25f;
                }
            }
            else {
                character.transform.localScale = new Vector3(.35f, .35f, .35f);
                if (character.animator) {
                    character.animator.speed = 1;
                }
            }
        }

        if (isGiantSettlersAndBots) {
            StartCoroutine(InvokeFunctionAfterDelay(GiantSettlersAndBots, spellDuration));
        }
    }

    [Button]
    public void DancingBuildings() {
        CountCast(DancingBuildings);
        isBuildingsDancing = !isBuildingsDancing;
        foreach (var building in BuildingManager.instance.buildings) {
            var animator = building.buildingObj.GetComponent<Animator>();
            if (animator) {
                // Each animator gets a random speed between 0.7 and 0.8, also when the dance is
                // being switched off.
                animator.speed = UnityEngine.Random.Range(0.7f, 0.8f);
                animator.SetBool("isDancing", isBuildingsDancing);
            }
            else {
                Debug.LogWarning(building.name + " has no animator.");
            }
        }

        if (isBuildingsDancing) {
            StartCoroutine(InvokeFunctionAfterDelay(DancingBuildings, spellDuration));
        }
    }

    [Button]
    public void TransformIntoSelectedCharacter() {
        // Does nothing when no character is selected.
        if (CharacterManager.instance.selectedCharacter) {
            PlayerManager.LocalPlayerInstance.playerScript.transformIntoChick.Transform(CharacterManager.instance.selectedCharacter);
        }
    }

    [Button]
    public void SacrificeNewestSettler() {
        var characters = CharacterManager.instance.characters;

        Character characterToSacrifice = null;
        // Scans from the end of the list, so the qualifying character nearest the end is chosen.
        // Bots, parrots and special characters are never picked.
        for (int i = characters.Count - 1;  i >= 0; i--) {
            var char2Check = characters[i];
            if (!char2Check.isBot && !char2Check.isParrot && char2Check.IsSpecialCharacter == false) {
                characterToSacrifice = char2Check;
                break;
            }
        }

        if (characterToSacrifice != null) {
            // The integer Random.Range excludes its maximum, so the reward is 3 to 6 gold.
            Inventory.instance.AddItem(ItemType.Gold, UnityEngine.Random.Range(3, 7), true);
            Toolbox.instance.characterManager.RemoveCharacter(characterToSacrifice);
        }
        else {
            // Shown when no character qualifies; no gold is given.
            MessageScript.instance.displayMessageDirectly(LoadSkillStrings.GetKey("WizSkillFail052"));
        }
    }
}
