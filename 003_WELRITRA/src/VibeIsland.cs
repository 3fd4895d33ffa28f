/*
 * Shows the island animals that match the player's progress. Farm animals follow building counts,
 * fish follow collection counts, penguins follow the character count, and desert and snow animals
 * follow rescue flags. UpdateAnimals runs from the inspector button, and Start does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using NaughtyAttributes;

public class VibeIsland : MonoBehaviour
{
    public GameObject cow;
    public GameObject parrot;
    public GameObject kewi;
    public GameObject chicken;
    public GameObject[] blueFish;
    public GameObject goldFish;
    public GameObject salmon;
    public GameObject[] penguins;
    public GameObject[] polarBears;
    public GameObject[] desertAnimals;
    public GameObject[] creatures;

    void Start()
    {
        
    }

    [Button]
    void UpdateAnimals()
    {
        // Each building animal appears once at least one matching building exists.
        cow.SetActive(BuildingManager.instance.GetBuildingCount(BuildingType.Barn) > 0);
        parrot.SetActive(BuildingManager.instance.GetBuildingCount(BuildingType.Parrot_House) > 0);
        kewi.SetActive(BuildingManager.instance.GetBuildingCount(BuildingType.Kewi_Nest) > 0);
        chicken.SetActive(BuildingManager.instance.GetBuildingCount(BuildingType.Coop) > 0);

        // Gold fish and blue fish share the fishesCollected count, so they appear together.
        goldFish.SetActive(Game.current.fishesCollected > 0);
        salmon.SetActive(Game.current.salmonCollected > 0);
        foreach (GameObject go in blueFish)
        {
            go.SetActive(Game.current.fishesCollected > 0);
        }

        foreach (GameObject go in penguins)
        {
            go.SetActive(CharacterManager.instance.penguinCount > 0);
        }

        foreach (GameObject go in desertAnimals)
        {
            // The rescue flags are booleans, so each of these groups shows or hides as a whole.
            go.SetActive(Game.current.desertAnimalsRescued);
        }

        foreach (GameObject go in polarBears)
        {
            go.SetActive(Game.current.snowAnimalsRescued);
        }
    }
}
