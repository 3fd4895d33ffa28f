/*
 * Shows the drone mesh for the parrot's current level and moves any carried item onto the item box
 * for that level.
 */
using UnityEngine;


public class Drone : MonoBehaviour
{
    public Parrot parrot;
    public GameObject[] levelMeshes;

    public ItemBox[] itemBoxes;

    void Reset()
    {
        itemBoxes = GetComponentsInChildren<ItemBox>();
    }

    public void UpdateMeshes()
    {
        for (int i = 0; i < levelMeshes.Length; i++)
        {
            levelMeshes[i].SetActive(i == parrot.level);
        }

        ItemBox oldItem = parrot.carryItem.itemBox;
        // itemBoxes needs an entry at index parrot.level.
        parrot.carryItem.itemBox = itemBoxes[parrot.level];
        // The old box's item type and owner are copied over only if it was showing an item.
        if (oldItem.gameObject.activeSelf)
        {
            parrot.carryItem.itemBox.UpdateMesh(oldItem.itemType, oldItem.ownerPlayerActorNumber, true);
            parrot.carryItem.itemBox.gameObject.SetActive(true);
        }
    }
}
