/*
 * Copies the running expedition's state into Game.current and back. SaveExpeditionProgress records
 * the mode flags, travel distances and crew count, plus a copy of the boat inventory in roguelike
 * mode. In roguelike mode, LoadExpeditionProgress respawns the crew, restores items and distance,
 * and starts the expedition. It then resumes any unfinished trip toward the saved destination
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveLoadExpedition : MonoBehaviour
{
    public void SaveExpeditionProgress()
    {
        Game.current.isRunningRoguelikeExpedition = Boathouse.instance.isRoguelike;
        Game.current.isOnFishingExpedition = Boathouse.instance.isOnFishingExpedition;
        Game.current.isTravellingToDestination = Boathouse.instance.rogueBoat.isTravellingToDestination;
        Game.current.currentPathDistanceTravelled = Boathouse.instance.rogueBoat.currentPathDistanceTravelled;
        Game.current.distanceTravelledAfterLastEncounter = Boathouse.instance.rogueBoat.distanceTravelledAfterLastEncounter;
        Game.current.boathouseCharacterCount = Boathouse.instance.characterManager.characters.Count;

        if (Boathouse.instance.isRoguelike)
        {
            // Stores a new list, so later changes to the boat inventory's list do not alter the
            // saved one. The Item objects themselves are shared.
            Game.current.expeditionItems = new List<Item>(Boathouse.instance.rogueBoat.inventory.items);
            print(Game.current.isTravellingToDestination);
            if (Boathouse.instance.rogueBoat.isEncounterOngoing)
                MessageScript.instance.displayMessage("Cannot save during encounter", 2, false, "");
        }
    }

    public void LoadExpeditionProgress()
    {
        if (Game.current.isRunningRoguelikeExpedition)
        {
            // Spawn characters
            for (int i = 0; i < Game.current.boathouseCharacterCount; i++)
            {
                // Crew are recreated by count only, each with spawn argument 0.
                Boathouse.instance.characterManager.editorSpawnCharacter(0);
            }

            // Add items
            if (Game.current.expeditionItems != null)
            {
                Boathouse.instance.rogueBoat.inventory.items = Game.current.expeditionItems;
            }
            else
            {
                Debug.LogError("ExpeditionItems was null so we did not load items");
            }

            // The total is the sum of the distance since the last encounter and the distance on
            // the current path.
            Boathouse.instance.rogueBoat.SetTotalDistanceTravelled(Game.current.distanceTravelledAfterLastEncounter + Game.current.currentPathDistanceTravelled);
            Boathouse.instance.StartExpedition(-1);

            // Load travel to destination
            if (Game.current.isTravellingToDestination)
            {
                // The saved distance is written before StartTravelling because StartTravelling
                // would otherwise set it back to 0.
                Boathouse.instance.rogueBoat.currentPathDistanceTravelled = Game.current.currentPathDistanceTravelled; // So that StartTravelling won't reset it to 0
                Boathouse.instance.rogueBoat.StartTravelling(Game.current.currentMapDestinationBtnArrayIndex);
                Boathouse.instance.rogueBoat.currentPathDistanceTravelled = Game.current.currentPathDistanceTravelled; // Just to be sure
            }
        }
        else if (Game.current.isOnFishingExpedition)
        {
            print("TODO: LOAD FISHING EXPEDITION PROGRESS");
        }
    }
}
