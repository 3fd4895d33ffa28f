/*
 * Sends idle workers of a chosen character type to drill underwater debris that has been marked
 * for deletion. The assignment pass runs at start, whenever rocks are marked, whenever a debris
 * building is deleted, and once a second while the submarine has been built.
 */
using UnityEngine;
using System.Collections;

public class AssignBotsToDrillRocks : MonoBehaviour
{
    [Tooltip("Only this characterType can drill rocks")]
    public CharacterType workerType = CharacterType.Deckhand;

    private void Start()
    {
        BuildingManager.instance.onMarkRocksForDeletion += AssignBotsToDrillRocksFunction;
        BuildingManager.instance.onDeletedBuilding += (BuildingData data) =>
        {
            if (data.isUnderwaterDebris)
            {
                AssignBotsToDrillRocksFunction();
            }
        };
        AssignBotsToDrillRocksFunction();
        StartCoroutine(TickCR());
    }

    private IEnumerator TickCR()
    {
        // The flag is checked before each wait, so if it is false at start the coroutine ends at
        // once and only the event triggers remain.
        while (Game.current.hasBuiltSubmarine)
        {
            yield return new WaitForSeconds(1);
            AssignBotsToDrillRocksFunction();
        }
    }

    private void AssignBotsToDrillRocksFunction()
    {
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            if (building.data.isUnderwaterDebris)
            {
                if (building.isMarkedForDeletion)
                {
                    if (building.assignedCharacters.Count < building.maxCharactersAssigned)
                    {
                        foreach (Character c in CharacterManager.instance.characters)
                        {
                            if (c.characterType == workerType) // is the character the chosen workerType?
                            {
                                if (c.assignedBuilding == null) // is the character idle?
                                {
                                    c.assignBuilding(building);
                                    // At most one worker is added per debris building in each
                                    // pass, so filling several slots takes several passes.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
