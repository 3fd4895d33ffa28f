/*
 * Holds the settings for each encounter and the fixed list of encounters that map buttons index
 * into. Encounter's constructor derives defaults from the type, and RogueMap.Initialize builds
 * seven entries, with index 0 being None and Combat appearing twice.
 */
using UnityEngine;

[System.Serializable]
public class Encounter
{
    public EncounterType encounterType;
    public bool endEncounterInstantly;
    public bool allowEncounterToBeSkipped;
    public bool disableBoatInvisibleCollidersDuringEncounter;
    public bool giveRewardsWhenEncounterEnds = true;

    public Encounter(EncounterType encounterType)
    {
        this.encounterType = encounterType;
        
        // Tourist and treasure stops end on arrival and turn off the boat's invisible colliders,
        // fishing can be skipped, and rewards are on by default for every type.
        if (encounterType == EncounterType.Tourists || encounterType == EncounterType.Treasure)
        {
            endEncounterInstantly = true;
            disableBoatInvisibleCollidersDuringEncounter = true;
        }
        else if (encounterType == EncounterType.Fishing)
        {
            allowEncounterToBeSkipped = true;
        }
    }
}
public class RogueMap : MonoBehaviour
{
    public ItemType foodItemType = ItemType.FoodMeat;
    public Encounter[] encounters;
    public int currentEncounterIndex;

    public void Initialize()
    {
        encounters = new Encounter[7];

        encounters[0] = new Encounter(EncounterType.None);
        encounters[1] = new Encounter(EncounterType.Fishing);
        encounters[2] = new Encounter(EncounterType.Combat);
        encounters[3] = new Encounter(EncounterType.Diving);
        encounters[4] = new Encounter(EncounterType.Tourists);
        encounters[5] = new Encounter(EncounterType.Treasure);
        encounters[6] = new Encounter(EncounterType.Combat);
    }
}
