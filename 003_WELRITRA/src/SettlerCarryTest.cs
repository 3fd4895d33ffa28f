/*
 * Previews carried-item meshes on settler characters. Start grants 100 of each ownable non-money
 * item and optionally clones the first character once per extra inventory item. It then turns on
 * each character's carry layer and item box and rewires each slot button to choose the displayed
 * item. With createManySettlers, each character shows a different item and the script disables
 * itself. Otherwise Update shows the chosen itemType on every character each frame, and slot
 * clicks or the Prev/Next buttons change it.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettlerCarryTest : MonoBehaviour
{
    public bool createManySettlers;
    public bool canUseCustomMesh=true;
    public ItemType itemType;
    public Transform characters;
    public Inventory inventory;
    public CarryItem[] carryItems;
    void Awake()
    {
        // Activated in Awake, ahead of Start, which reads Inventory.instance.
        inventory.gameObject.SetActive(true);
    }
    void Start()
    {
        gainResources();
        if (createManySettlers)
        {
            int j = 0;
            foreach (var item in Inventory.instance.items)
            {
                // Adds one clone per item after the first, so for example 5 items add 4
                // characters.
                if (j > 0)
                {
                    Instantiate(characters.GetChild(0).gameObject, characters);
                }
                j++;
            }
        }
        carryItems = characters.GetComponentsInChildren<CarryItem>();
        foreach (var v in carryItems)
        {
            // Sets animator layer 2 to full weight.
            v.animator.SetLayerWeight(2,1);
            v.itemBox.gameObject.SetActive(true);
        }
        
        foreach (var v in Inventory.instance.itemSlots)
        {
            v.button.onClick.RemoveAllListeners();
            // foreach gives each iteration its own v, so each lambda keeps its own slot's
            // itemType.
            v.button.onClick.AddListener(()=>DisplayItem(v.itemType));
        }
        Inventory.instance.gameObject.SetActive(true);

        if (createManySettlers)
        {
            int i = 0;
            foreach (var v in carryItems)
            {
                // Character i shows inventory item i, so there must not be more carryItems than
                // inventory items.
                v.itemBox.UpdateMesh(Inventory.instance.items[i].itemType,-100,canUseCustomMesh);
                i++;
            }
            // Disabling stops Update, which would otherwise overwrite these per-character meshes
            // with the single itemType.
            this.enabled = false;
        }
    }

    private void gainResources()
    {
        foreach (var data in Inventory.instance.itemDatas)
        {
            var itemType = data.itemType;
            // Skips Money and any item that cannot be owned.
            if (data.canBeOwned && itemType != ItemType.Money)
                Inventory.instance.AddItemSimpleCheat(itemType, 100);
        }
    }

    void Update()
    {
        foreach (var carryItemScript in carryItems)
        {
            carryItemScript.itemBox.UpdateMesh(itemType,-100,true);
        }
        
    }

    public void DisplayItem(ItemType itemType)
    {
        this.itemType = itemType;
        MessageScript.instance.displayMessageDirectly("Display "+itemType.ToString());
    }
    [Button]
    public void PrevItem()
    {
        itemType--;
        // Wraps from below 0 to 242, and NextItem wraps from 243 back to 0, so itemType cycles
        // through 0 to 242.
        if(itemType<0)
            itemType=(ItemType)242;
        DisplayItem(itemType);
    }
    [Button]
    public void NextItem()
    {
        itemType++;
        if(itemType>=(ItemType)243)
            itemType=(ItemType)0;
        DisplayItem(itemType);
    }
}
