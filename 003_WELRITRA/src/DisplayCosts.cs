using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates the UI showing item counts when doing something that requires items, such as building.
/// Used for recipes too.
/// </summary>
public class DisplayCosts : MonoBehaviour {
	/// <summary>
	/// Filled from the children at Initialize, so anything set in the inspector is overwritten.
	/// </summary>
	[HideInInspector]
	public ItemSlot[] itemSlots;
	public CostData[] costDatas;
	/// <summary>
	/// Lets Start know that UpdateCostsUI already ran before it, so it does not hide the slots that
	/// call just showed.
	/// </summary>
	private bool hasUpdatedCostsUI;
	private bool hasInitialized;
	public bool isReward;
	[HideInInspector]
	public bool showDashes;
	private bool isCompleted;

	private void Awake() {
		Initialize();
	}

	/// <summary>
	/// Called in Awake.
	/// </summary>
	private void Initialize() {
		// Guarded because UpdateCostsUI may call this before Awake has run; without the guard,
		// click listeners would be added twice.
		if (hasInitialized) {
			return;
		}
		hasInitialized = true;
		this.itemSlots = GetComponentsInChildren<ItemSlot>(true);
		foreach (ItemSlot itemSlot in itemSlots) {
			// The lambda reads itemSlot.itemType at click time, so it follows whatever item the
			// slot was last given.
			itemSlot.button.onClick.AddListener(() => { ShowWikiaItem(itemSlot.itemType); });
		}
	}

	/// <summary>
	/// Display the provided item in the Wikia in the Guidebook.
	/// </summary>
	private void ShowWikiaItem(ItemType itemType) {
		Toolbox.instance.guidebook.DisplayWikiaItem(itemType);
	}

	private void Start() {
		
		// By default, don't show any items.
		if (!hasUpdatedCostsUI) {
			foreach (ItemSlot itemSlot in itemSlots) {
				itemSlot.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateCostsUI(ItemType itemType, int cost) {
		// The third argument, 100, becomes the success value that reward mode shows as a
		// percentage.
		CostData costData = new CostData(itemType, cost, 100);
		this.costDatas = new CostData[] { costData };
		UpdateCostsUI(costDatas);
		isCompleted = false;
	}

	/// <summary>
	/// Shows plain sprites with their labels in the slots instead of costs.
	/// </summary>
	public void SetSprites(Sprite[] sprites, string[] labels) {
		Initialize();
		int index = 0;
		foreach (ItemSlot itemSlot in itemSlots) {
			bool hasSprite = index < sprites.Length;
			itemSlot.gameObject.SetActive(hasSprite);
			if (hasSprite) {
				itemSlot.icon.sprite = sprites[index];
				itemSlot.countText.text = labels != null && index < labels.Length ? labels[index] : "";
			}
			index++;
		}
	}

	public void UpdateCostsUI(CostData[] costDatas) {
		// Initialize have to run here because OnEnable gets called AFTER this function is called,
		// thus the items will not exist yet if Initialize didn't run at Awake.
		Initialize();

		int dataIndex = 0;
		this.costDatas = costDatas;
		// Slots are paired with costs by position. Extra slots are hidden, and costs beyond the
		// slot count are dropped.
		foreach (ItemSlot itemSlot in itemSlots) {
			if (dataIndex < costDatas.Length) {
				itemSlot.Initialize(Inventory.instance.getItemData(costDatas[dataIndex].itemData.itemType));
				itemSlot.maxCost = costDatas[dataIndex].cost;
				itemSlot.gameObject.SetActive(true);
			}
			else {
				itemSlot.gameObject.SetActive(false);
			}
			dataIndex++;
		}
		hasUpdatedCostsUI = true;
		// A new set of costs clears the completed state, so live inventory counts show again.
		isCompleted = false;
	}

	private void Update() {
		int index = 0;
		foreach (ItemSlot itemSlot in itemSlots) {
			if (itemSlot.gameObject.activeSelf) {
				if (isReward) {
					itemSlot.countText.text = itemSlot.maxCost.ToString();
					// In reward mode costDatas is read by slot index. Every active slot must
					// therefore have a matching entry, or this goes out of range.
					itemSlot.countText.text += "\n" + costDatas[index].success + "%";
				}
				else {
					if (isCompleted) {
						itemSlot.countText.text = string.Format("{0}", itemSlot.maxCost);
						itemSlot.countText.color = Color.white;
					}
					else {
						int itemCount = Inventory.instance.getItemCount(itemSlot.itemData.itemType);
						// A zero cost shows a plain "0" instead of "n/0". Since any count is at
						// least 0, it is coloured green.
						if (itemSlot.maxCost == 0) {
							itemSlot.countText.text = "0";
						}
						else {
							if (showDashes) {
								itemSlot.countText.text = string.Format("{0}/-", itemCount);
							} else {
								itemSlot.countText.text = string.Format("{0}/{1}", itemCount, itemSlot.maxCost);
							}
						}
						// Green once the inventory holds at least maxCost, yellow otherwise. For
						// example, 3/5 is yellow and 5/5 is green.
						itemSlot.countText.color = itemCount >= itemSlot.maxCost ? Color.green : Color.yellow;
					}
				}
			}
			index++;
		}
	}
	
	public void SetCostsCompleted() {
		isCompleted = true;
	}
}
