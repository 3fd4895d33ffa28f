/*
 * Shows one item in a trade panel, for buying or selling, and tracks how many of it the player has
 * chosen. TradePanel calls Initialize once to wire the plus and minus buttons and the text field,
 * then LoadItems for each item, which sets the price, icon, tooltip and colours. Every change of
 * amount goes through SetBuyAmount, which checks availability and friendship. UpdateUI then clamps
 * and redraws the row, and the panel recomputes its totals.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Contains single item in trade panel
public class TradeRow : MonoBehaviour {
	private TradePanel tradePanel;

	public TextMeshProUGUI quantityText;
	public TextMeshProUGUI itemTypeText;
	public TextMeshProUGUI valueText;
	public TMP_InputField inputField;

	public Button plusBtn;
	public Button minusBtn;

	public Image itemIcon;

	public PopupScript popupScript;
	
	public Image strikethroughLine;
	public TMP_Text finalValueText;

	[Header("Assigned at runtime")]
	public ItemData itemData;

	Image panelImage;
	bool isBuy;
	Item item;
	public int buyAmt;
	public int quantity;
	int index;
	bool hasInitialized;
	bool isSell => !isBuy;
	public float finalTradeValue;

	public Color bgColorEven;
	public Color bgColorOdd;

	[Tooltip("The color of the row if this item requires friendship to buy but the player has sufficient friendship")]
	public Color bgColorSpecialItem;
	[Tooltip("The color of the row if this item is locked due to insufficient friendship")]
	public Color bgColorLocked;
	private int friendshipRequired;

	bool isAvailable => itemData.itemType != ItemType.Goldfish || Main.instance.gameData.hasMice; // Goldfish represents mice

	public OutfitType outfitType => item.outfitType;

	public void Initialize(TradePanel tradePanel, bool isBuy) {
		// Listeners are added only on the first call, so calling Initialize again for the same row
		// does not stack duplicate handlers.
		if(hasInitialized) return; hasInitialized = true;

		this.tradePanel = tradePanel;
		this.isBuy = isBuy;

		plusBtn.onClick.AddListener(() => ClickedPlus());
		minusBtn.onClick.AddListener(() => ClickedMinus());
		inputField.onEndEdit.AddListener((string a) => JustUpdatedBuyQuantityInputField());
		inputField.onSelect.AddListener((string a) => JustSelectedInputField());

		index = Toolbox.getIndex(name);
		panelImage = GetComponent<Image>();
		// Captured once here so UpdateUI can restore the normal text colour after a locked or grey
		// state has recoloured it.
		defaultTextColor = itemTypeText.color;
	}

	public void ResetToDefault() {
		buyAmt = 0;
		inputField.text = buyAmt.ToString();
		plusBtn.gameObject.SetActive(true);
		minusBtn.gameObject.SetActive(false);
		// Rows with nothing in stock are hidden when the panel resets.
		if(quantity == 0) {
			gameObject.SetActive(false);
		}
	}

	string priceString = "";
	string valueString = "";

	public void LoadItems(Item item, float costMult, bool isBuyPanel) {
		this.item = item;
		this.itemData = item.itemData;

		itemIcon.sprite = itemData.icon;
		// The price is the item's base trade value scaled by the panel's multiplier; for example,
		// 20 with a costMult of 1.5 gives 30.
		finalTradeValue = itemData.tradeValue * costMult;
		itemTypeText.text = itemData.displayName;
		valueText.text = Game.ConvertToString(finalTradeValue);

		// Runs before the tooltip title is built, so an owned outfit's title shows the reduced
		// value of 10 while valueText keeps the scaled one.
		HandleCosmeticItemUI();

		// The localized labels are looked up on first use and cached in these fields for later
		// loads.
		if(priceString == "") priceString = LoadGeneralStrings.GetKey("Price");
		if(valueString == "") valueString = LoadGeneralStrings.GetKey("Value");
		popupScript.title = "<color=white>" + (isBuyPanel ? priceString : valueString) + ":</color> " + Game.ConvertToString(finalTradeValue);
		popupScript.body = itemData.displayDesc;

		UpdateUI();
		gameObject.SetActive(true);
	}

	void HandleCosmeticItemUI() {
		strikethroughLine.enabled = false;
		finalValueText.text = "";
		if(item.outfitType != OutfitType.None) {
			// For outfit items the display name is a format string whose {0} is replaced with the
			// outfit's name.
			itemTypeText.text = string.Format(itemTypeText.text, OutfitManager.GetOutfitName(item.outfitType));
			Sprite sprite = OutfitManager.GetItemSprite(item.outfitType);
			if(sprite) {
				itemIcon.sprite = sprite;
			}
            
			// If the outfit is already owned, show a value of 10 with the original value struck through
			if(Singleton<GrantOutfits>.instance.CheckIfTraitExistsOnAnyCharacter(item.outfitType)) {
				finalTradeValue = 10;
				finalValueText.text = Game.ConvertToString(finalTradeValue);
				strikethroughLine.enabled = true;
			}
		}
	}

	private Color defaultTextColor = Color.white;

	void UpdateUI() {
		// Keeps the chosen amount between 0 and quantity, so SetBuyAmount may pass values out of
		// range; for example, shift-minus from 3 asks for -2, which becomes 0.
		buyAmt = Mathf.Clamp(buyAmt, 0, quantity);
		inputField.text = buyAmt.ToString();

		quantity = (int)item.count;
		quantityText.text = quantity.ToString() ?? "";

		// Minus shows only when something is chosen, and plus only while the amount is below the
		// stock.
		minusBtn.gameObject.SetActive(buyAmt > 0);
		plusBtn.gameObject.SetActive(buyAmt < quantity);

		// Get friendship value required to buy
		friendshipRequired = itemData.friendshipRequired;
		if(item.outfitType != OutfitType.None && OutfitManager.CheckIfIsTrader(item.outfitType)) {
			friendshipRequired = 100; // Trader outfits all need 100% friendship to buy
		}

		// The branch order sets precedence: unavailable items first, then friendship-gated items,
		// then plain rows. The first two branches apply only in buy mode.
		if(!isAvailable && isBuy) { // If grey goldfish
			panelImage.color = new Color(0.3f, 0.3f, 0.3f, 0.5f); 
			itemTypeText.color = Color.grey;
			plusBtn.image.sprite = SpriteCache.instance.button_grey;
			quantityText.text = "-";
			inputField.text = "-";
		}
		else if(friendshipRequired > 0 && isBuy) { // If item requires friendship
			panelImage.color = hasInsufficientFriendship ? bgColorLocked : bgColorSpecialItem;
			itemTypeText.color = hasInsufficientFriendship ? new Color(1, 0.6f, 0.8f) : Color.yellow;
			plusBtn.image.sprite = SpriteCache.instance.button_blue;
		}
		else { // If normal item (alternate between even and odd)
			itemTypeText.color = defaultTextColor;
			panelImage.color = index % 2 == 0 ? bgColorEven : bgColorOdd;
			plusBtn.image.sprite = SpriteCache.instance.button_blue;
		}
	}

	public void SetBuyAmount(int buyAmount) {
		buyAmt = buyAmount;

		// The checks run only for positive amounts; either one may reset buyAmt to 0 before the
		// row is redrawn.
		if(buyAmt > 0) {
			if(!isAvailable) { // If buy goldfish
				PopupBox.instance.OpenPopup(LoadDialogStrings.GetKey("dialog122_msg"), LoadItemStrings.GetItemName(itemData.itemType), LoadGeneralStrings.GetKey("Okay"));
				buyAmt = 0;
			}
			else {
				CheckIfEnoughFriendshipToBuy(); // If the person buying this is short on friendship to buy, this may reset it back to 0
			}
		}

		UpdateUI();
		tradePanel.RecalculateValueTexts();
	}

	void ClickedPlus() {
		// Ctrl sets the maximum, shift steps by 5 and a plain click by 1. For example, shift-plus
		// from 3 with 6 in stock asks for 8, which UpdateUI clamps to 6.
		if(Game.isHoldingCtrl) {
			SetBuyAmount(quantity);
			return;
		}
		SetBuyAmount(buyAmt + (Game.isHoldingShift ? 5 : 1));
		return;
	}

	void ClickedMinus() {
		// Ctrl clears the amount; shift steps down by 5 and a plain click by 1.
		if(Game.isHoldingCtrl) {
			SetBuyAmount(0);
			return;
		}
		SetBuyAmount(buyAmt - (Game.isHoldingShift ? 5 : 1));
	}

	void JustUpdatedBuyQuantityInputField() {
		int result = 0;
		// Text that doesn't parse as an integer is ignored, and the amount is left unchanged.
		if(int.TryParse(inputField.text, out result)) {
			SetBuyAmount(result);
		}
	}

	void JustSelectedInputField() {
		if(!isAvailable) { // If buy goldfish
			PopupBox.instance.OpenPopup(LoadDialogStrings.GetKey("dialog122_msg"), LoadItemStrings.GetItemName(itemData.itemType), LoadGeneralStrings.GetKey("Okay"));
			buyAmt = 0;
		}
	}

	/// <summary>
	/// Applies to buying only. Whether you (the buyer) have enough friendship to buy this
	/// </summary>
	bool hasInsufficientFriendship => isBuy && tradePanel.friendship < friendshipRequired;

	/// <summary>
	/// Whether the selected trader on the trade panel has enough friendship to buy this
	/// </summary>
	void CheckIfEnoughFriendshipToBuy() {
		// In buy mode, when tradePanel.friendship is below friendshipRequired, this shows a
		// floating message with the required percentage and drops the amount to 0.
		if(hasInsufficientFriendship) {
			ObjectPool.createTextWithKey("Requires {0}% friendship to buy", friendshipRequired.ToString());
			buyAmt = 0;
		}
	}
}
