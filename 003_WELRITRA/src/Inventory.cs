/*
 * Keeps a list of Item stacks, merged to one stack per ItemType by the add methods, and optionally
 * mirrors it into child ItemSlot UI. The singleton shares its list by reference with
 * Game.current.items, so edits here are edits to the game state. Add, remove and spend methods
 * search the list linearly, adjust counts, drop stacks that reach zero when
 * removeItemSlotsWithZeroItems is set, and usually refresh the slots and raise onInventoryChanged.
 * Creating a stack, or some counts reaching zero, also raises onItemTypeAddedOrRemoved through
 * CalculateInventoryBonuses. Layout rebuilds are deferred to the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Assigned by Initialize only on the component marked isSingleton; other inventories keep
    /// their own list.
    /// </summary>
    public static Inventory instance;
    /// <summary>
    /// hasUI gates all slot and layout work; without it updateInventoryUI and UpdateLayout return
    /// at once.
    /// </summary>
    public bool isSingleton; public bool hasUI = false;

    public delegate void OnInventoryChanged();
    public OnInventoryChanged onInventoryChanged;
    public delegate void OnItemTypeAddedOrRemoved();
    /// <summary>
    /// Raised through CalculateInventoryBonuses on singleton initialization, when AddItem creates a
    /// stack, when RemoveItem brings a count to exactly zero, and on every AddItemSimpleCheat call.
    /// </summary>
    public OnItemTypeAddedOrRemoved onItemTypeAddedOrRemoved;


    public ItemData[] itemDatas;
    public bool removeItemSlotsWithZeroItems = true;
    /// <summary>
    /// Slot i shows items[i], so slots past items.Count are hidden and items past the slot count
    /// have no slot.
    /// </summary>
    public ItemSlot[] itemSlots = new ItemSlot[0];
    public const int numItemSlots = 16;

    public List<Item> items = new List<Item>();
    /// <summary>
    /// Per-type bonus added to ItemData.maxQuantity; a missing key means no bonus.
    /// </summary>
    public Dictionary<ItemType, int> maxQuantitiesDict = new Dictionary<ItemType, int>();


    [NaughtyAttributes.ShowIfAttribute("allowShowItemPanel")]
    public ItemPanel[] itemPanels;
    public bool allowShowItemPanel = true;

    public bool canShowItemPanel => allowShowItemPanel && itemPanels.Length != 0;

    bool isGameScene;

    public bool isOpen => this.gameObject.activeSelf;

    /// <summary>
    /// Binds the singleton to the saved game's list; without a current game the serialized list
    /// stays. Slots are collected including inactive children because empty slots are hidden.
    /// </summary>
    public void Initialize()
    {
        if (isSingleton)
        {
            instance = this;


            if (Game.current != null)
            {
                items = Game.current.items;
                itemSlots = GetComponentsInChildren<ItemSlot>(true);

                CalculateInventoryBonuses();
            }

        }

        isGameScene = Scenes.isGameScene;
    }


    /// <summary>
    /// Compares against the boosted cap: maxQuantity 10 with a bonus of 5 is maxed at a count of 15
    /// or more.
    /// </summary>
    public bool IsMaxed(ItemType itemType)
    {
        return getItemCount(itemType) >= GetMaxQuantity(itemType);
    }

    /// <summary>
    /// Max quantity, plus max quantity increase bonus
    /// </summary>
    public int GetMaxQuantity(ItemType itemType)
    {
        // Requires an ItemData for itemType in itemDatas, since getItemData returns null when none
        // matches.
        int num = getItemData(itemType).maxQuantity;
        if (maxQuantitiesDict.ContainsKey(itemType))
        {
            return num + maxQuantitiesDict[itemType];
        }
        return num;
    }

    /// <summary>
    /// Replaces the stored bonus instead of adding to it, so callers pass the full bonus.
    /// </summary>
    public void SetMaxQuantity(ItemType itemType, int amount)
    {
        if (maxQuantitiesDict.ContainsKey(itemType))
        {
            maxQuantitiesDict[itemType] = amount;
        }
        else
        {
            maxQuantitiesDict.Add(itemType, amount);
        }
    }


    private void Awake()
    {
        // Singletons bind to the saved items before the first UI refresh below, so the slots show
        // them at once.
        if (isSingleton == true) { Initialize(); }

        if (hasUI == true)
        {
            if (itemSlots.Length == 0) { itemSlots = GetComponentsInChildren<ItemSlot>(true); }
            foreach (ItemPanel itemPanel in itemPanels) { itemPanel.gameObject.SetActive(false); }
        }

        updateInventoryUI();
    }

    public void SetItemsForcefully(List<Item> itemList)
    {
        // Both fields end up holding the same list; Game.current must exist, and no UI refresh or
        // event follows.
        items = Game.current.items = itemList;
    }

    /// <summary>
    /// Negative counts clamp to 0. Zero removes the stack when removeItemSlotsWithZeroItems is set,
    /// otherwise keeps it at 0; a missing type is appended only for a positive count. No onAddItem
    /// or onItemTypeAddedOrRemoved is raised.
    /// </summary>
    public void SetItemCount(ItemType itemType, long newCount)
    {
        if (itemType == ItemType.None)
        {
            Debug.LogError("Trying to set count for NONE itemType.");
            return;
        }

        if (newCount < 0) { newCount = 0; }

        Item itemToUpdate = null;

        foreach (var item in items)
        {
            if (item.itemType == itemType)
            {
                itemToUpdate = item;
                break;
            }
        }

        if (itemToUpdate != null)
        {
            if (newCount == 0 && removeItemSlotsWithZeroItems == true)
            {
                items.Remove(itemToUpdate);
            }
            else
            {
                itemToUpdate.count = newCount;
            }
        }
        else
        {
            if (newCount > 0)
            {
                Item itemToAdd = new Item(itemType);
                itemToAdd.count = newCount;
                items.Add(itemToAdd);
            }
        }

        updateInventoryUI();
        onInventoryChanged?.Invoke();
    }

    [ContextMenu("Empty inventory")]
    public void Empty()
    {
        items.Clear();
        updateInventoryUI();
    }


    public void toggle() { this.gameObject.SetActive(!this.gameObject.activeSelf); }
    public void open() { this.gameObject.SetActive(true); }
    public void Close() { this.gameObject.SetActive(false); }

    public long GetTotalItemCount()
    {
        long num = 0;
        foreach (var item in items) { num += item.count; }
        return num;
    }

    public void SortInventory()
    {
        // Enum CompareTo orders by underlying value, so slots follow the ItemType declaration
        // order.
        items.Sort(delegate (Item p1, Item p2)
        {
            return p1.itemType.CompareTo(p2.itemType);
        });

        updateInventoryUI();
        // Forced because the item count is unchanged, which would otherwise make UpdateLayout skip
        // the rebuild.
        UpdateLayout(true);
    }

    /// <summary>
    /// Walks slots by index: slot i gets items[i]'s ItemData (resolved and cached on the item if
    /// missing), its count text and activation; the rest are cleared and hidden. With 3 items and
    /// 16 slots, slots 0 to 2 show.
    /// </summary>
    public void updateInventoryUI()
    {
        if (hasUI == false) { return; }

        int iteration = 0;
        foreach (ItemSlot itemSlot in itemSlots)
        {
            if (iteration < items.Count)
            {
                if (items[iteration].itemData == null) { items[iteration].itemData = getItemData(items[iteration].itemType); }

                itemSlot.Initialize(items[iteration].itemData);
                itemSlots[iteration].countText.text = items[iteration].count.ToString();
                itemSlots[iteration].gameObject.SetActive(true);
                // The first call that starts the coroutine sets numberOfSlots synchronously, so
                // later calls in this loop start nothing new.
                UpdateLayout();
            }
            else
            {
                itemSlots[iteration].itemData = null;
                itemSlots[iteration].gameObject.SetActive(false);
                UpdateLayout();
            }
            iteration++;
        }
    }
    public RectTransform rectTransform;
    /// <summary>
    /// Item count recorded at the last scheduled rebuild, compared in UpdateLayout to skip
    /// redundant rebuilds.
    /// </summary>
    int numberOfSlots;
    /// <summary>
    /// This method makes sure the container adjust's the space between things correctly at all times. Needs to be called when new items are added or removed.
    /// </summary>
    public  void UpdateLayout(bool forceUpdate = false)
    {
        // Unity cannot start a coroutine on an inactive object, so a closed inventory skips this
        // and OnEnable catches up.
        if (hasUI == true && this.gameObject.activeSelf)
        {
            if (forceUpdate == true || numberOfSlots != items.Count)
            {
                StartCoroutine(UpdateLayoutAfterOneFrame());
            }
        }
    }
    private void OnEnable()
    {
        UpdateLayout();
    }

    IEnumerator UpdateLayoutAfterOneFrame()
    {
        // Runs before the yield, inside StartCoroutine; the rebuild then waits for the end of the
        // frame, after the slot activations made this frame.
        numberOfSlots = items.Count;
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }


    /// <summary>
    /// Unlike AddItem it skips the None and zero checks, the UI refresh and the Skill_Point tally,
    /// and raises onAddItem only when the stack already exists.
    /// </summary>
    public void AddItemSimpleCheat(ItemType itemTypeToAdd, int amountToAdd)
    {
        bool itemTypeFound = false;
        foreach (Item item in items)
        {
            if (item.itemType == itemTypeToAdd)
            {
                item.count += amountToAdd;
                onAddItem?.Invoke(item.itemType);
                itemTypeFound = true;
                break;
            }
        }
        if (!itemTypeFound)
        {
            Item itemToAdd = new Item(itemTypeToAdd);
            itemToAdd.count = amountToAdd;
            items.Add(itemToAdd);
        }
        onInventoryChanged?.Invoke();
        CalculateInventoryBonuses();
    }

    public void AddItem(CostData cost)
    {
        AddItem(cost.itemType, cost.amount);
    }

    public delegate void OnAddItem(ItemType itemType);
    public OnAddItem onAddItem;

    /// <summary>
    /// Merges into the existing stack or appends a new one; only the new-stack path raises
    /// onItemTypeAddedOrRemoved. onAddItem fires in both paths before onInventoryChanged.
    /// </summary>
    public void AddItem( ItemType itemTypeToAdd, long amountToAdd, bool showItemPanel = true)
    {
        if(itemTypeToAdd == ItemType.None)
        {
            Debug.LogError("Trying to add NONE itemType. Critical Error! Pls resolve, WELRITRA!!!");
            return;
        }

        if(amountToAdd == 0)
        {
            Debug.LogWarning($"Trying to add 0 {itemTypeToAdd}");
            return;
        }

        bool itemTypeFound = false;
        foreach (Item item in items)
        {
            if (item.itemType == itemTypeToAdd)
            {
                item.count += amountToAdd;
                onAddItem?.Invoke(item.itemType);
                itemTypeFound = true;
                break;
            }
        }
        if (!itemTypeFound)
        {
            Item itemToAdd = new Item(itemTypeToAdd);
            itemToAdd.count = amountToAdd;
            items.Add(itemToAdd);
            CalculateInventoryBonuses();

            onAddItem?.Invoke(itemToAdd.itemType);
        }

        
     
        onInventoryChanged?.Invoke();
        updateInventoryUI();

        if(itemTypeToAdd == ItemType.Skill_Point && amountToAdd > 0)
        {
            // Requires Game.current; lifetime skill points grow only on positive additions.
            Game.current.skillPointsLifetime += amountToAdd;
        }
    }



    [NaughtyAttributes.Button("Add Random Item")]
    void CheatAddRandomItem()
    {
        // Integer Random.Range excludes the upper bound, so the cast value runs from 0 to 149.
        AddItem((ItemType)UnityEngine.Random.Range(0, 150), 1);
    }

    [NaughtyAttributes.Button("Remove Random Stack of Items")]
    void CheatRemoveRandomItemStack()
    {
        items.RemoveAt(UnityEngine.Random.Range(0, items.Count));
    }


    [ContextMenu("Delete All Items")]
    public void DeleteAllItems()
    {
        items.Clear();
        onInventoryChanged?.Invoke();
        updateInventoryUI();
    }

    /// <summary>
    /// Only the first matching stack is changed, and only an exact zero result drops it (when
    /// allowed) and raises onItemTypeAddedOrRemoved. The return right after Remove keeps the
    /// foreach from enumerating the changed list. An absent type logs an error but still raises
    /// onInventoryChanged.
    /// </summary>
    public void RemoveItem(ItemType itemTypeToAdd, long amountToAdd = 1, bool showItemPanel = true)
    {
        foreach (Item item in items)
        {
            if (item.itemType == itemTypeToAdd)
            {
                item.count -= amountToAdd;

                if (item.count == 0)
                {
                    if (removeItemSlotsWithZeroItems == true)
                    {
                        items.Remove(item);
                    }

                    CalculateInventoryBonuses();
                }
                updateInventoryUI();
                onInventoryChanged?.Invoke();

                return;
            }
        }

        onInventoryChanged?.Invoke();
        Debug.LogError("Trying to remove an item we do not own!");
    }

  public  bool CheckIfEnoughItems(CostData costData, bool showNotEnoughMessage = true)
    {
        return CheckIfEnoughItems(new CostData[] {costData}, showNotEnoughMessage);
    }
    /// <summary>
    /// Checks if we have the required items. If true, removes all costs.
    /// </summary>
    public bool CheckIfEnoughItems(CostData[] itemCosts, bool showNotEnoughMessage = true)
    {
        // Two passes: every cost is verified before any is deducted, so a failure leaves the
        // inventory untouched; deductions then run silently and the UI and event fire once.
        if (!CheckIfHasItems(itemCosts, showNotEnoughMessage)) { return false; }

        foreach (var itemCost in itemCosts)
        {
            // Uses itemData.itemType, not CostData.itemType as AddItem(CostData) does, so each
            // cost needs its itemData set.
            CheckIfEnoughItems(itemCost.itemData.itemType, itemCost.amount, false, false);
        }


        updateInventoryUI();
        onInventoryChanged?.Invoke();

        return true;
    }

    public bool CheckIfHasItems(CostData[] itemCosts, bool showNotEnoughMessage = false)
    {
        foreach (var itemCost in itemCosts)
        {
            // Stops at the first shortfall and shows one message for that type only.
            if (getItemCount(itemCost.itemData.itemType) < itemCost.amount)
            {
                if (showNotEnoughMessage == true)
                {
                    MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(itemCost.itemData.itemType), 2);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Spends from one type if affordable; zero or negative costs succeed without change. With a
    /// count of 5 and a cost of 5 the count becomes 0 and the stack is dropped when allowed,
    /// returning before enumeration continues. No onItemTypeAddedOrRemoved is raised here.
    /// </summary>
    public bool CheckIfEnoughItems(ItemType itemType, long cost, bool showNotEnoughMessage = true, bool callUpdateInventoryUI = true)
    {
        if (cost <= 0)
        {
            return true;
        }

        foreach (Item item in items)
        {
            if (item.itemType == itemType)
            {
                if (item.count >= cost)
                {
                    item.count -= cost;

                    if (item.count == 0 && removeItemSlotsWithZeroItems == true)
                    {
                        items.Remove(item);
                    }

                    if (callUpdateInventoryUI == true)
                    {
                        updateInventoryUI();
                        onInventoryChanged?.Invoke();
                    }

                    return true;
                }
                else
                {
                    if (showNotEnoughMessage == true)
                    {
                        MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(item.itemType), 2);
                    }
                    return false;
                }
            }
        }


        // Reached only when no stack of the type exists.
        if (showNotEnoughMessage == true)
        {
            MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(itemType), 2);
        }
        return false;
    }

    public int getItemCount(ItemType itemType)
    {
        foreach (Item item in items)
        {
            // Absent types count as 0, and the long count is cast to int.
            if (item.itemType == itemType) { return (int)item.count; }
        }

        return 0;
    }

    public ItemData getItemData(ItemType itemType)
    {
        foreach (ItemData itemData in itemDatas)
        {
            if (itemData.itemType == itemType) { return itemData; }
        }

        // Callers such as GetMaxQuantity and updateInventoryUI get null back after this log.
        Debug.LogError(itemType.ToString() + " itemData not found! Please add the ItemData object to Inventory array in inspector.");
        return null;
    }


    void CalculateInventoryBonuses()
    {
        // Only forwards to onItemTypeAddedOrRemoved subscribers.
        onItemTypeAddedOrRemoved?.Invoke();
    }

    public Vector3 GetItemSlotWorldPosition(ItemType itemType)
    {
        foreach (ItemSlot itemSlot in itemSlots)
        {
            if (itemSlot.itemType == itemType)
            {
                return itemSlot.transform.position;
            }
        }

        // Vector3.zero also stands for no slot showing the type.
        return Vector3.zero;
    }

    public void GainHundredOfEveryItemCheat()
    {

        // Goes through the cheat path, which skips UI refresh, so SortInventory below refreshes
        // the slots and forces a layout rebuild.
        foreach (var item in itemDatas)
        {
            var tippedDarts = item.itemType;
            AddItemSimpleCheat(tippedDarts, 300);
        }

        MessageScript.instance.displayMessage("Gained 100 of every item.", 2, false);
        Game.current.isCheating = true;
        SortInventory();
    }
}
