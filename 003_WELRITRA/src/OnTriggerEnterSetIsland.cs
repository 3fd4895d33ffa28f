/*
 * Keeps the island number of characters and the player in step with the trigger volume they enter,
 * and resets the player to island 0 when the player leaves it.
 */
using UnityEngine;

public class OnTriggerEnterSetIsland : MonoBehaviour
{
    public IslandType island;

    private void Awake()
    {
        // The mesh only marks out the volume and is hidden at runtime. Wizard and Krexel island
        // triggers are switched off when gameData has no wizard island.
        GetComponent<MeshRenderer>().enabled = false;
        if (island == IslandType.Wizard_Island || island == IslandType.Krexel_Island)
        {
            if (!Main.instance.gameData.hasWizardIsland)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Animal") || other.CompareTag("Character"))
        {
            Character c = other.GetComponent<Character>();
            if (c && c.island != (int)island)
            {
                c.SetIsland((int)island);
            }
        }
        else if (other.CompareTag("Parrot"))
        {
            Character c = other.GetComponent<Character>();
            // Objects tagged Parrot are only moved for the Wendy, Dan and HammerHead character
            // types.
            if (c && (c.characterType == CharacterType.Wendy || c.characterType == CharacterType.Dan || c.characterType == CharacterType.HammerHead) && c.island != (int)island)
            {
                c.SetIsland((int)island);
            }
        }
        else if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerScript>().SetIsland((int)island);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerScript>().SetIsland(0);
        }
    }
}
