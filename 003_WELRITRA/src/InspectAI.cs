/*
 * A diagnostic panel that explains, each frame, why the selected character is or is not attending
 * to each need or job. Start collects the child Images and sorts them by name, so a slot index
 * means a position in name order; it also selects every human. Update reads
 * characterManager.selectedCharacter into c and writes a sentence and a colour to slots 0 and 4 to
 * 10 through ShowMessage. Green marks a need that is not active and yellow a task that should
 * happen later. No colour, which shows as red, covers both the active case and the blocked cases.
 */
using System;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InspectAI : MonoBehaviour
{
  [ReadOnly]
  public Image[] images;
  [ReadOnly]
  public Character c;

  public Color red;
  public Color green;
  public Color yellow;

  private void Start()
  {
    this.images = this.GetComponentsInChildren<Image>();
    // Sorting by name fixes the index order, so renaming a child Image changes which slot each
    // message lands in.
    Array.Sort<Image>(this.images, (a, b) => a.name.CompareTo(b.name));
    foreach (Character character in Toolbox.instance.characterManager.characters)
    {
      if (character.isHuman)
        Toolbox.instance.characterManager.selectCharacter(character, true);
    }
  }

  private void Update()
  {
    this.c = Toolbox.instance.characterManager.selectedCharacter;
    // With nothing selected, every slot keeps its last text and colour.
    if (this.c == null)
      return;
    // Slot 0 is written only when the character has a job and can carry items; otherwise it is
    // left as it is.
    if (c.doJobs.canCarryItems && c.doJobs.hasJob)
      this.ShowMessage(0, "This character is currently carrying items.", new Color?());

    // Slot 4 describes the assigned building: the character is heading there, deliveries are not
    // needed or still in transit, another job comes first, or the building itself is in a state
    // other than Idle or Working.
    if (this.c.assignedBuilding != null)
    {
      if (this.c.agentAi.currentDestination == this.c.assignedBuilding)
      {
        this.ShowMessage(4, "This character is currently going to work at their assigned building.", new Color?());
      }
      else if (!this.c.doJobs.hasJob || this.c.doJobs.job.destination != this.c.assignedBuilding)
      {
        // Reached when the current job is not for the assigned building. The three cases split on
        // whether the building still needs inputs and whether a delivery job for them exists.
        if (!this.c.assignedBuilding.hasAvailableInputs)
          this.ShowMessage(4, "This character's assigned building has full inputs, therefore there is no need to deliver inputs here.", new Color?());
        else if (this.c.assignedBuilding.hasAvailableInputs && !this.c.assignedBuilding.hasAvailableJobToDeliverInputsHere)
        {
          this.ShowMessage(4, "The assigned building's input items are still on their way to assigned building, or there is not enough resource providers that is providing missing items for this building.", new Color?());
        }
        else
          this.ShowMessage(4, "This character should go back to their default task after finishing the current task.", new Color?(this.yellow));
      }
      else if (this.c.assignedBuilding.state != BuildingScript.BuildingState.Idle && this.c.assignedBuilding.state != BuildingScript.BuildingState.Working)
        this.ShowMessage(4, "This character will not work at the building because it has an issue to resolve: " + this.c.assignedBuilding.GetStateString(), new Color?());
      else
        this.ShowMessage(4, "This character should come here to work once they are finish their current task.", new Color?());
    }
    else
      this.ShowMessage(4, "This character is not assigned to a building. It will pick up any available job.", new Color?(this.green));

    // Slot 5 is green when the character is uninjured and red when no mattress with medicine can
    // be found. An injured character that has one leaves the slot unchanged.
    if (!this.c.isInjured)
      this.ShowMessage(5, "This character is not injured and does not need to recover.", new Color?(this.green));
    else if (!this.c.agentAi.isInjuredAndHasMattressWithMedicine)
      this.ShowMessage(5, "This character is injured, but cannot find a mattress with available medicine to recover in", new Color?());

    // For slot 7, heading to a rock with no job counts as going to sleep.
    if (this.c.agentAi.isTired)
    {
      if (this.c.agentAi.currentDestination != null && this.c.agentAi.currentDestination.data.isRock && !this.c.doJobs.hasJob)
        this.ShowMessage(7, "This character is sleepy and is going to sleep.", new Color?());
      else if (!this.c.agentAi.isTiredAndCouldFindARock)
        this.ShowMessage(7, "This character could not find a rock with space to sleep on.", new Color?());
      else
        this.ShowMessage(7, "This character should go to rest once the above tasks are fulfilled.", new Color?(this.yellow));
    }
    else
      this.ShowMessage(7, "This character is not sleepy and is not trying to fulfil rest.", new Color?(this.green));

    // Slots 8, 9 and 10 follow one pattern. They are red when heading to that building type with
    // no job, red when no suitable building is available, and yellow otherwise; they are green
    // when the need is not active.
    if (this.c.agentAi.canEatAtCookhouse(BuildingType.Cookhouse))
    {
      if (this.c.agentAi.currentDestination != null && this.c.agentAi.currentDestination.buildingType == BuildingType.Cookhouse && !this.c.doJobs.hasJob)
        this.ShowMessage(8, "This character is hungry and is going to eat.", new Color?());
      else if (this.c.agentAi.isHungryAndCouldNotFindCookhouseWithAvailableMeals)
        this.ShowMessage(8, "This character could not find a cookhouse with available meals and cannot fulfill this task", new Color?());
      else
        this.ShowMessage(8, "This character should go to eat once the above tasks are fulfilled.", new Color?(this.yellow));
    }
    else
      this.ShowMessage(8, "This character is not hungry and is not trying to fulfil hunger.", new Color?(this.green));

    // The bar and the water tank are checked separately with the same
    // checkIfThirstyAndShouldGoToDrink, so both slots can show thirst at once.
    if (this.c.agentAi.checkIfThirstyAndShouldGoToDrink(BuildingType.Bar))
    {
      if (this.c.agentAi.currentDestination != null && this.c.agentAi.currentDestination.buildingType == BuildingType.Bar && !this.c.doJobs.hasJob)
        this.ShowMessage(9, "This character is thirsty and is going to drink.", new Color?());
      else if (!this.c.agentAi.foundAvailableBar)
        this.ShowMessage(9, "This character could not find a bar with available water and cannot fulfill thirst", new Color?());
      else
        this.ShowMessage(9, "This character should go to drink at a bar once the above tasks are fulfilled.", new Color?(this.yellow));
    }
    else
      this.ShowMessage(9, "This character is not thirsty and is not trying to fulfil thirst.", new Color?(this.green));

    if (this.c.agentAi.checkIfThirstyAndShouldGoToDrink(BuildingType.Water_Tank))
    {
      if (this.c.agentAi.currentDestination != null && this.c.agentAi.currentDestination.buildingType == BuildingType.Water_Tank && !this.c.doJobs.hasJob)
        this.ShowMessage(10, "This character is thirsty and is going to drink.", new Color?());
      else if (!this.c.agentAi.foundAvailableWaterTank)
        this.ShowMessage(10, "This character could not find a water tank with available water and cannot fulfill thirst", new Color?());
      else
        this.ShowMessage(10, "This character should go to drink from a water tank once the above tasks are fulfilled.", new Color?(this.yellow));
    }
    else
      this.ShowMessage(10, "This character is not thirsty and is not trying to fulfil thirst.", new Color?(this.green));

    // For slot 6, praying is reported whenever the interacted building is a Church, before canPray
    // is checked.
    if (this.c.interactedBuilding != null && this.c.interactedBuilding.buildingType == BuildingType.Church)
    {
      this.ShowMessage(6, "This character is praying at a Prayer's Lounge.", new Color?(this.yellow));
    }
    else if (!this.c.agentAi.canPray)
    {
      if (this.c.happiness >= this.c.agentAi.prayHappinessThreshold)
      {
        // Shows the threshold, not the current happiness, as a percent: a threshold of 60 reads
        // "At 60% happiness".
        this.ShowMessage(6, string.Format("At {0} happiness, this character doesn't need to pray", (object) (this.c.agentAi.prayHappinessThreshold.ToString() + "%")), new Color?(this.green));
      }
      else if (this.c.prayCooldown > 0.0f)
      {
        // The cooldown is rounded up, so 12.3 seconds shows as 13s. Human.Update lets prayCooldown
        // fall to -120, so any value above 0 is a real wait.
        this.ShowMessage(6, "This character has a cooldown to pray." + Mathf.CeilToInt(this.c.prayCooldown).ToString() + "s <sprite name=Time>", new Color?());
      }
      else
      {
        if (!this.c.agentAi.isAbleToFindChurch)
          this.ShowMessage(6, "This character couldn't find or reach a Prayer's Lounge.", new Color?());
        else
          this.ShowMessage(6, "This character will pray when tasks above are fulfilled.", new Color?(this.yellow));
      }
    }
    else
      ShowMessage(6, "This character will pray when tasks above are fulfilled.", new Color?(this.yellow));
  }

  /// <summary>
  /// A null colour means red. The text goes to the first TMP_Text under the slot's Image, and an
  /// index past the end of the sorted array throws.
  /// </summary>
  private void ShowMessage(int imageIndex, string localizationMsgKey, Color? color = null)
  {
    this.images[imageIndex].color = !color.HasValue ? this.red : color.GetValueOrDefault();
    this.images[imageIndex].GetComponentInChildren<TMP_Text>().text = localizationMsgKey;
  }
}
