/*
 * Item picker opened from a building's info panel. For ordinary buildings it lists every storable
 * item, and a click sets the building's input or one output slot to that item. For the Item
 * Dropper it lists only owned items with their counts and lets the player pick one to throw. The
 * item buttons are a fixed pool of ItemSlot children refilled on each opening, and a search field
 * filters the slots filled by the current listing. The panel always reads its building from the
 * info panel's selection and closes itself once that selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoragePanel : MonoBehaviour
{
    public Transform itemBtnGroup;
    public bool isInput;
    private ItemSlot[] itemSlots;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;
    /// <summary>
    /// Nothing is cached here: each read returns whatever building the info panel currently shows.
    /// </summary>
    public BuildingScript bs
    {
        get
        {
            return Toolbox.instance.infoPanel.building;
        }
    }
    public Button resetStorageInputBtn;
    public Button resetStorageOutputBtn;
    public Button addBtn;
    public Button clearBtn;
    public Button throwBtn;
    public Toggle allowYourselfToLootToggle;
    public EnterAmount enterAmount;
    /// <summary>
    /// Set by SetPanelType, which OnEnable calls, and read when the slots get their click handlers.
    /// </summary>
    private bool isDropItemPanel = false;
    public TMP_InputField searchInputField;
    /// <summary>
    /// The output slot that a pick will overwrite, set by the recipe buttons.
    /// </summary>
    public int resourceIndexToSet;
    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    [Header("test")]
    public bool isTestScene;

    /// <summary>
    /// Run in InfoPanel.cs
    /// </summary>
    public void Initialize(InfoPanel infoPanel)
    {
        resetStorageInputBtn = infoPanel.resetStorageInput.button;
        resetStorageOutputBtn = infoPanel.resetStorageOutput.button;

        resetStorageInputBtn.onClick.AddListener(() =>
        {
            OpenInputPanel();
        });

        for (int i = 0; i < infoPanel.resetStorageRecipes.Length; i++)
        {
            // index copies i because the lambdas run later and would otherwise all see the loop's
            // final value.
            int index = i;
            infoPanel.resetStorageRecipes[i].button.onClick.AddListener(() =>
            {
                OpenOutputPanel(index);
            });
        }
    }

    /// <summary>
    ///  Run in Item Dropper BuildingScript
    /// </summary>
    public void InitializeItemDropper()
    {
        // Dropper mode passes true, so only items the player owns are listed.
        ShowEveryResourceInGame(true);
        Open();
    }

    /// <summary>
    /// The search text is cleared and the field focused, so typing filters the list straight away.
    /// </summary>
    private void Open()
    {
        gameObject.SetActive(true);
        searchInputField.text = "";
        searchInputField.Select();
        searchInputField.ActivateInputField();
    }

    public void SetPanelType(bool isDropItemPanel)
    {
        this.isDropItemPanel = isDropItemPanel;
        enterAmount.gameObject.SetActive(isDropItemPanel);
        throwBtn.gameObject.SetActive(isDropItemPanel);
        allowYourselfToLootToggle.gameObject.SetActive(isDropItemPanel);
        clearBtn.gameObject.SetActive(!isDropItemPanel);
        addBtn.gameObject.SetActive(!isDropItemPanel);
        bodyText.gameObject.SetActive(!isDropItemPanel);
    }

    private void Awake()
    {
        // Registering both fields with the InputFieldManager turns the camera shortcut keys off
        // while the player types in them. The clear button sends the _NULL item through the usual
        // click path.
        itemSlots = itemBtnGroup.GetComponentsInChildren<ItemSlot>();
        searchInputField.onValueChanged.AddListener((string a) =>
        {
            OnSearch();
        });
        clearBtn.onClick.AddListener(() =>
        {
            ClickedItem(Inventory.instance.getItemData(ItemType._NULL));
        });
        if (isTestScene)
        {
            Initialize(transform.parent.GetComponentInChildren<InfoPanel>(true));
        }

        Toolbox.instance.inputFieldManager.AddInputField(searchInputField);
        Toolbox.instance.inputFieldManager.AddInputField(enterAmount.inputField);
    }

    private void OnEnable()
    {
        // This runs on every activation, so the panel type always matches the building selected at
        // that moment. A dropper also loses its previous pick and its green highlight.
        if (bs != null)
        {
            if (bs.buildingType == BuildingType.Item_Dropper)
            {
                SetPanelType(true);

                selectedItemData = null;
                if (selectedItemSlotToDrop != null)
                {
                    selectedItemSlotToDrop.bgImage.color = Color.white;
                }
            }
            else
            {
                SetPanelType(false);
            }
        }
        else
        {
            // Without a building there is nothing to configure, so the panel reports it and turns
            // itself off.
            PopupBox.instance.OpenPopup("Closed StoragePanel as no building is selected.", "Error", "Okay");
            gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (bs == null)
        {
            Close();
        }
    }

    /// <summary>
    /// First 2 buttons
    /// </summary>
    private void OpenInputPanel()
    {
        isInput = true;
        Open();
        searchInputField.text = "";

        ShowEveryResourceInGame(false);
    }
    private void OpenOutputPanel(int index = 0)
    {
        resourceIndexToSet = index;
        isInput = false;
        Open();

        ShowEveryResourceInGame(false);
    }
    private void ShowEveryResourceInGame(bool onlyShowWhatPlayerOwns)
    {
        foreach (var item in itemSlots)
        {
            item.gameObject.SetActive(false);
        }

        // The sorted copy is built on the first listing and reused on later ones. The second sort
        // orders by sortPriority and sets the final order.
        if (hasSortedItemDatas == false)
        {
            sortedItemDatas = new List<ItemData>(Inventory.instance.itemDatas);
            sortedItemDatas.Sort((p1, p2) => p1.itemType.CompareTo(p2.itemType));
            sortedItemDatas.Sort((p1, p2) => p1.sortPriority.CompareTo(p2.sortPriority)); // will override the initial sort.
            hasSortedItemDatas = true;
        }

        int count = 0;
        foreach (ItemData data in sortedItemDatas)
        {
            // Items that can't be owned, plants and items hidden from storage boxes never get a
            // slot. With the owned-only filter, items with a count of zero are skipped too.
            if (onlyShowWhatPlayerOwns == false || (Inventory.instance.getItemCount(data.itemType) != 0))
            {
                if (data.canBeOwned && data.itemCategory != ItemCategory.Plant && data.canShowInStorageBox)
                {
                    // Once the pool runs out, an error is logged for each extra item but count
                    // still rises, so shownSlotCount can exceed the number of slots.
                    if (count < itemSlots.Length)
                    {
                        // The slot is copied to a local so the dropper handler captures this slot.
                        ItemSlot itemSlot = itemSlots[count];
                        itemSlots[count].button.onClick.RemoveAllListeners();
                        itemSlots[count].Initialize(data);
                        itemSlots[count].countText.text = "";
                        itemSlots[count].gameObject.SetActive(true);
                        if (isDropItemPanel)
                        {
                            // Listeners from earlier listings are removed above, so a reused slot
                            // only has the handler for its current item.
                            itemSlots[count].button.onClick.AddListener
                            (
                                () =>
                                {
                                    ClickedItemInDropperPanel(itemSlot, data);
                                }
                            );
                        }
                        else
                        {
                            itemSlots[count].button.onClick.AddListener
                            (
                                () =>
                                {
                                    ClickedItem(data);
                                }
                            );
                        }
                        if (onlyShowWhatPlayerOwns)
                        {
                            int quantityAvailable = Inventory.instance.getItemCount(data.itemType);
                            itemSlots[count].countText.text = quantityAvailable.ToString();
                        }
                    }
                    else
                    {
                        Debug.LogError("Not enough slot gameObjects in scene under StoragePanel btns - StoragePanel.cs");
                    }
                    count++;
                }
            }
        }
        // OnSearch uses this count to ignore pool slots left over from a longer earlier listing.
        shownSlotCount = count;
    }

    public ItemData selectedItemData;
    private bool hasSortedItemDatas;
    private List<ItemData> sortedItemDatas;
    private int shownSlotCount;
    private ItemSlot selectedItemSlotToDrop;
    /// <summary>
    /// Only one dropper item is selected at a time: the old slot returns to white and the new one
    /// turns green. The amount slider's maximum becomes the owned count, so owning 25 caps it at
    /// 25.
    /// </summary>
    private void ClickedItemInDropperPanel(ItemSlot itemSlot, ItemData data)
    {
        selectedItemData = data;
        if (selectedItemSlotToDrop != null)
        {
            selectedItemSlotToDrop.bgImage.color = Color.white;
        }
        selectedItemSlotToDrop = itemSlot;
        selectedItemSlotToDrop.bgImage.color = Color.green;
        enterAmount.slider.maxValue = Inventory.instance.getItemCount(data.itemType);
    }

    private void ClickedItem(ItemData data)
    {
        if (isInput)
        {
            // Any existing input at that slot is removed first. For a Storage_Box an input pick
            // clears both item types at the slot. Other buildings get the picked input and keep
            // their first produced item as output, or _NULL if they produce none.
            if (bs.currConsumables.Length > resourceIndexToSet)
            {
                bs.TryToRemoveInputResource(resourceIndexToSet);
            }
            if (bs.data.buildingType == BuildingType.Storage_Box)
            {
                bs.SetStorage(ItemType._NULL, ItemType._NULL, resourceIndexToSet, false);
            }
            else
            {
                bs.SetStorage(data.itemType, bs.resourcesProduced.Length > 0 ? bs.resourcesProduced[0] : ItemType._NULL, 0, true);
            }
        }
        else
        {
            // The output case mirrors this. A Storage_Box slot gets the picked item as both input
            // and output, and other buildings keep their first consumed item as input.
            if (bs.currResources.Length > resourceIndexToSet)
            {
                bs.TryToRemoveOutputResource(resourceIndexToSet, false);
            }
            if (bs.data.buildingType == BuildingType.Storage_Box)
            {
                bs.SetStorage(data.itemType, data.itemType, resourceIndexToSet, false);
            }
            else
            {
                bs.SetStorage(bs.resourcesConsumed.Length > 0 ? bs.resourcesConsumed[0] : ItemType._NULL, data.itemType, 0, true);
            }
        }
        // Every pick, including a clear, closes the panel.
        gameObject.SetActive(false);
    }
    private void OnSearch()
    {
        foreach (ItemSlot itemSlot in itemSlots)
        {
            // Only slots that hold data and lie within the current listing are touched, and slots
            // beyond it stay hidden.
            if (itemSlot.itemData != null && Array.IndexOf(itemSlots, itemSlot) < shownSlotCount)
            {
                // Case-insensitive substring match; an empty search shows every slot used by the
                // current listing.
                itemSlot.gameObject.SetActive(itemSlot.itemData.displayName.ToLower().Contains(searchInputField.text.ToLower()));
            }
        }
    }
}
