/// <summary>
/// Holds values for one piece of text. The int, float and string fields are stored as set. The five
/// properties build item name and sprite strings from itemType and itemType2 through Item on every
/// read, so they follow any change to those two fields.
/// </summary>
public class SmartData {
	public int quantity;
	public int pollutionAmount;
	public int goal;
	public ItemType itemType;
	public ItemType itemType2;
	public float power;
	public string itemNameAndSprite;
	public string researchName;
	public string buildingName;
	public string buildingName2;
	public string playerName;
	public string destinationName;
	public string alfName;
	public string rooseveltName;
	public string rewardCountAndItem;
	public string itemSprite;
	public string characterName;
	public string traderName;
	public string buffName;
	public string traitName;
	public string tabName;

	public string itemNameAndIcon {
		get {
			return Item.GetNameAndSprite(itemType);
		}
	}

	public string itemNameAndIcon2 {
		get {
			return Item.GetNameAndSprite(itemType2);
		}
	}

	public string itemIcon {
		get {
			return Item.GetSprite(itemType);
		}
	}

	public string itemIcon2 {
		get {
			return Item.GetSprite(itemType2);
		}
	}

	public string itemName {
		get {
			return Item.GetName(itemType);
		}
	}
}
