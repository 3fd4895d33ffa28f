/*
 * Draws tutorial highlight rings; index picks which tutorial step a ring watches. Every frame,
 * Update reads flags on Game.current and state from Toolbox and BuildingManager. It uses them to
 * show or hide the image and calls Destroy on the ring once its step is done. Some branches also
 * write flags back to Game.current (hasGottenHungry, hasEatenBefore, hasDrunkBefore), so those
 * rings both detect and record progress. The index comes from the inspector, or from the object
 * name when it is set to -1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ring graphics for the tutorial
/// </summary>
public class Ring : MonoBehaviour
{
    public Image image;
    [Tooltip("Auto set in start if you named this object. Example, Ring (4) to label this as index '4'")]
    public int index;

    private void Reset()
    {
        image = GetComponent<Image>();
    }

    private void Start()
    {
        // Only -1 triggers the name lookup; any other inspector value is kept as it is.
        if (index == -1)
        {
            index = Toolbox.getIndex(name);
        }

        // Ring 8 starts hidden and is revealed in Update only after TIMELINE1 has been researched.
        if (index == 8)
        {
            image.enabled = false;
        }
    }

    private void Update()
    {
        // index == 0 for tab meter ring (only in tutorial)
        if (index == 0) 
        {
            // Ring 0 is removed as soon as tab 0 is selected or more than one deck exists.
            if(BuildingManager.instance.buildingButtons.currentTab == 0 || Toolbox.instance.buildingManager.decks.Count > 1)
            {
                Destroy(gameObject);
            }

        // index == 1 for teleport meter ring (only in tutorial)
        }else if(index == 1)
        {
            if (Toolbox.instance.buildingManager.decks.Count > 1)
            {
                Destroy(gameObject);
            }
        // index == 2 for input meter ring (only in tutorial)
        } else if (index == 2)
        {
            // Ring 2 turns on while the input cursor blinks; this branch never turns it back off
            // before the slot click destroys it.
            if (Toolbox.instance.infoPanel.blinkingCursorInput.activeSelf && !Game.current.hasClickedInputSlot)
            {
                image.enabled = true;
            }
            if (Game.current.hasClickedInputSlot)
            {
                Destroy(gameObject);
            }
        // index == 3 for output meter ring (only in tutorial)
        }
        else if (index == 3)
        {
            // Ring 3's visibility is recomputed every frame from the output cursor and the click
            // flag.
            image.enabled = Toolbox.instance.infoPanel.blinkingCursorOutput.activeSelf && !Game.current.hasClickedOutputSlot;

            if (image.enabled && Game.current.hasClickedOutputSlot)
            {
                Destroy(gameObject);
            }
        // index == 4 for hunger meter ring (only in tutorial)
        }
        else if (index == 4)
        {
            // Ring 4 appears the first time hunger or thirst drops to 20 or below.
            if (!Game.current.hasGottenHungry)
            {
                if (Toolbox.instance.player.character.hunger <= 20 || Toolbox.instance.player.character.thirst <= 20)
                {
                    image.enabled = true;
                }
            }
            // Opening the menu panel while the ring is visible records hasGottenHungry, and the
            // check below then destroys the ring in the same Update.
            if (!Game.current.hasGottenHungry && Toolbox.instance.menuPanelContainer.gameObject.activeSelf && image.enabled)
            {
                Game.current.hasGottenHungry = true;
            }
            if (Game.current.hasGottenHungry)
            {
                Destroy(gameObject);
            }
        // index == 5 for Attack/Interact button ring (only in tutorial)
        }
        else if (index == 5)
        {
            // Ring 5 is hidden while the character is interacting, and is removed once seawater
            // has been gained from a pump.
            image.enabled = !Toolbox.instance.player.character.isInteracting;
            if (Game.current.hasGainedSeawaterFromPumpBefore==true){

                Destroy(gameObject);
                
            }
        // index == 6 for eat button (only in tutorial)
        }
        else if (index == 6)
        {
            // Ring 6 appears at hunger 20 or below; for example, it shows at hunger 15, and once
            // hunger rises to 40 hasEatenBefore is saved and the ring is destroyed.
            if (Toolbox.instance.player.character.hunger <= 20)
            {
                image.enabled = true;
            } 
            if (image.enabled && !Game.current.hasEatenBefore && Toolbox.instance.player.character.hunger > 20)
            {
                Game.current.hasEatenBefore = true;
            }
            if (Game.current.hasEatenBefore)
            {
                Destroy(gameObject);
            }
        // index == 7 for drink button (only in tutorial)
        }
        else if (index == 7)
        {
            if (Toolbox.instance.player.character.thirst <= 20)
            {
                image.enabled = true;
            }
            // Mirrors ring 6, using thirst and hasDrunkBefore.
            if (image.enabled && !Game.current.hasDrunkBefore && Toolbox.instance.player.character.thirst > 20)
            {
                Game.current.hasDrunkBefore = true;
            }
            if (Game.current.hasDrunkBefore)
            {
                Destroy(gameObject);
            }
        // index == 8 for Research button (only in tutorial)
        }
        else if (index == 8)
        {
            // Once ring 8 is shown it stays visible until hasBuiltHouse is set.
            if (!image.enabled && Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.TIMELINE1))
            {
                image.enabled = true;
            }
            if (Game.current.hasBuiltHouse)
            {
                Destroy(gameObject);
            }
        //index == 9 for underwater button (only after unlocking research for underwater but before building house)
        }
        else if (index == 9)
        {
            // Ring 9 is removed when tab 7 is opened or once anything has been built underwater.
            if (BuildingManager.instance.buildingButtons.currentTab == 7 || Game.current.hasBuiltSomethingUnderwater)
            {
                Destroy(gameObject);
            }
        //Index == 10 for Tool button on Research (only in tutorial)
        }
        else if (index == 10)
        {
            // Ring 10 is removed once TIMELINE2 has been researched or while any research is
            // running.
            if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.TIMELINE2) || Toolbox.instance.researchManager.isResearchingSomething)
            {
                Destroy(gameObject);
            }
        }else if (index == 11)
        {
            // Rings 11 to 13 only wait for a single Game.current flag before destroying
            // themselves.
            if (Game.current.hasHarvestedCoffeeBean)
            {
                Destroy(gameObject);
            }
        }else if (index == 12)
        {
            if (Game.current.hasHarvestedCocoaPod)
            {
                Destroy(gameObject);
            }
        }
        else if (index == 13) // traits category on Info Panel
        {
            if (Game.current.hasClickedAddNewTraitButton)
            {
                Destroy(gameObject);
            }
        } else if (index == 14)
        {
            // Ring 14 is visible only while the first objective counter is exactly 32 and is
            // removed at 33 or more; ring 15 repeats this one step later, so the two hand over.
            image.enabled = Game.current.objectivesCompletedArray[0] == 32;
            if (Game.current.objectivesCompletedArray[0] >= 33)
            {
                Destroy(gameObject);
            }
        }
        else if (index == 15)
        {
            image.enabled = Game.current.objectivesCompletedArray[0] == 33;
            if (Game.current.objectivesCompletedArray[0] >= 34)
            {
                Destroy(gameObject);
            }
        }

    }
}
