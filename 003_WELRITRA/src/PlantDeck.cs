/*
 * Shows a decorative palm tree on a deck cell that holds no building, but only on some grid
 * indices. Ghosts never show it, and the check reruns whenever the grid cell's building changes.
 */
using UnityEngine;

public class PlantDeck : MonoBehaviour
{
    public Deck deck;
    public BuildingScript bs;
    public GameObject palmTree;

    private void Reset()
    {
        deck = GetComponent<Deck>();
        bs = GetComponent<BuildingScript>();
    }

    bool hasSetDelegate;
    private void Start()
    {
        if (bs.isGhost)
        {
            palmTree.SetActive(false);
            return;
        }

        UpdatePalmTreeActiveSelf();

        if (bs.gridButton != null)
        {
            bs.gridButton.onSetBuilding+= UpdatePalmTreeActiveSelf;
            hasSetDelegate = true;
        }
    }

    private void UpdatePalmTreeActiveSelf()
    {
        // Picks cells whose index is a multiple of 100/chance, e.g. chance 20 gives every 5th
        // index, and chance 33 gives 100/33 = 3, so every 3rd index.
        bool val = bs.gridButton != null && bs.gridButton.building == null && bs.gridButton.index % (100/chance) == 0 && bs.gridButton.building == null;
        palmTree.SetActive(val);
    }

    private void OnDestroy()
    {
        if (bs.gridButton != null && hasSetDelegate)
        {
            bs.gridButton.onSetBuilding -= UpdatePalmTreeActiveSelf;
        }
    }

    [Range(1,100)]
    [Tooltip("Fixed % chance that this grid will spawn a palmTree. Recommeded values: 13, 16, 20, 25, 33, 50, 100. 20% means spawns every 5th deck.")]
    public int chance=20;
}
