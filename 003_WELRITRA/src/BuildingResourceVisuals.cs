/*
 * Shows or hides display objects on a building according to how many of given items it holds. The
 * three arrays are parallel by index: objsToActivate[i] shows once the count of items[i] reaches
 * quantityRequired[i]. UpdateVisuals runs at Start and on every resources-changed event, and
 * AddObjsToArrays is an inspector button that appends entries from a child group.
 */
using UnityEngine;
using NaughtyAttributes;
using RoboRyanTron.SearchableEnum;
using System.Collections.Generic;

public class BuildingResourceVisuals : MonoBehaviour
{
    public BuildingScript bs;

    [Tooltip("Eg: Egg, Egg, Egg, Egg")]
    public ItemData[] items;

    [Tooltip("Eg: Egg0, Egg1, Egg2, Egg3 gameobjects")]
    public GameObject[] objsToActivate;

    [Tooltip("Eg: 1, 2, 3, 4")]
    public int[] quantityRequired;

    void Reset()
    {
        bs = GetComponent<BuildingScript>();
    }

    void Start()
    {
        bs.onResourcesAmountChanged += UpdateVisuals;
        UpdateVisuals();
    }

    void UpdateVisuals()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // A missing quantity defaults to 1: three items with quantityRequired {2} get
            // thresholds 2, 1, 1. objsToActivate must be at least as long as items.
            int qty = quantityRequired.Length > i ? quantityRequired[i] : 1;
            objsToActivate[i].SetActive(bs.GetItemCount(items[i].itemType) >= qty);
        }
    }

    #region Test Methods
    [Header("Test Add objs to array")]
    [SearchableEnum]
    [Tooltip("Name a parent object 'Eggs' with 6 children egg objs and it will auto populate the list with 6 objs and counts")]
    public ItemType itemType = ItemType.Junk;

    [Button]
    void AddObjsToArrays()
    {
        Debug.Log(itemType.ToString());
        // Looks for a child named after the item type plus "s", so Junk looks for "Junks".
        Transform parent = GetComponent<BuildingScript>().buildingObj.transform.Find(itemType.ToString() + "s");

        List<GameObject> objsToActivateList = new List<GameObject>(objsToActivate);
        List<int> quantityRequiredList = new List<int>(quantityRequired);
        List<ItemData> itemsList = new List<ItemData>(items);

        if (parent == null)
        {
            print("Parent null");
            return;
        }

        // Thresholds start at 1, so the nth child appears once n items are held.
        int index = 1;

        foreach (Transform child in parent)
        {
            // Entries are appended to the existing arrays, so pressing the button twice duplicates
            // every entry.
            itemsList.Add(FindObjectOfType<Inventory>().getItemData(itemType));
            objsToActivateList.Add(child.gameObject);
            quantityRequiredList.Add(index);

            index++;

            print("Add:" + child.gameObject.name);
        }

        //Update the arrays
        items = itemsList.ToArray();
        objsToActivate = objsToActivateList.ToArray();
        quantityRequired = quantityRequiredList.ToArray();
    }
    #endregion
}
