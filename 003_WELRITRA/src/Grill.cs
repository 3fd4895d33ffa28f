/*
 * Shows or hides item models on a building to match its recipe's stock. Start shows each output
 * that has stock in currResources and each ingredient that has stock in currConsumables, matched
 * by recipe index. showItem, hideItem and HideAllItems all go through RenderItem, which maps an
 * item type to one child object. On Grill buildings the food group is raised once level 3 is
 * reached, both at start and after each upgrade.
 */
using UnityEngine;

public class Grill : MonoBehaviour {
	public BuildingScript bs;

	/// <summary>
	/// When false, Start and HideAllItems skip the ingredients. showOutputs does the same for
	/// outputs.
	/// </summary>
	[Tooltip("Whether to show ingredients. This is false for Refinery because I think it's ugly.")]
	public bool showIngredients = true;
	public bool showOutputs = true;
	public bool showFuel = true;

	[Header("Grill")]
	public Transform foodGroup;
	public GameObject charcoal;
	public GameObject vegetables;
	public GameObject fish;
	public GameObject meat;
	public GameObject  Bacon;
	public GameObject  Wet_Seaweed;
	public GameObject  Dried_Seaweed;
	public GameObject  Cooked_Vegetables;
	public GameObject  Cooked_Fish;
	public GameObject  Cooked_Meat;
	public GameObject  Golden_Fish;
	public GameObject Coffee_Bean;
	public GameObject Roasted_Coffee_Bean;
	public GameObject Chicken;
	public GameObject Drumstick;

	[Header("Parrot House")]
	public GameObject  Biscuit;

	[Header("Trap")]
	public GameObject Feather;
	public GameObject Egg;
	public GameObject Berry;
	public GameObject Herb;
	public GameObject Bone;

	[Header("Smelter")]
	public GameObject Iron_Ore;
	public GameObject Steel;
	public GameObject Sand;
	public GameObject Brick;
	public GameObject Glass;

	[Header("Refinery")]
	public GameObject Minerals;
	public GameObject Circuit_Board;
	public GameObject Bot;
	public GameObject Bronze;
	public GameObject Rope;
	public GameObject Motor;
	public GameObject Battery;


	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset. Here it also links the
	/// building back to this grill.
	/// </summary>
	void Reset() {
		bs = GetComponent<BuildingScript> ();
		bs.grill = this;
	}

	void Start() {
		if (bs.hasRecipe) {
			if (showOutputs) {
				// Output i shows when currResources[i] is above zero, so the two arrays share
				// indices. With two outputs and stock only in slot 1, only outputs[1] appears.
				for (int i = 0; i < bs.currResources.Length; i++) {
					if (bs.currResources [i] > 0) {
						showItem (bs.recipe.outputs [i]);
					}
				}
			}

			if (showIngredients) {
				for (int i = 0; i < bs.recipe.ingredients.Length; i++) {
					// Ingredient i is checked against currConsumables[i], so that array must be at
					// least as long as the recipe's ingredients.
					if (bs.currConsumables [i] > 0) {
						showItem (bs.recipe.ingredients [i]);
					}
				}
			}
		}

		if (bs.data.buildingType == BuildingType.Grill) {
			bs.onUpgraded += UpdateFoodYPos;
			UpdateFoodYPos();
		}
	}

	void UpdateFoodYPos() {
		// Below level 3 the position is left alone. At level 3 or above, the food group sits 0.412
		// up.
		if (bs.level >= 3) {
			foodGroup.localPosition = new Vector3 (0, 0.412f, 0);
		}
	}

	public void showItem(ItemType itemType) {
		RenderItem(itemType, true);
	}

	public void hideCharcoal() {
		charcoal.SetActive (false);
	}

	public void hideItem(ItemType itemToHide) {
		RenderItem(itemToHide, false);
	}

	/// <summary>
	/// Only the first output is hidden, while every ingredient is. Nothing happens without a
	/// recipe.
	/// </summary>
	public void HideAllItems() {
		if (bs.hasRecipe) {
			if (showOutputs) {
				hideItem(bs.recipe.outputs [0]);
			}
	
			if (showIngredients) {
				for (int i = 0; i < bs.recipe.ingredients.Length; i++) {
					hideItem (bs.recipe.ingredients [i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Each item type toggles exactly one child object. Item types without a case do nothing.
	/// </summary>
	void RenderItem(ItemType itemType, bool isActive) {
		switch (itemType) {
		case ItemType.None:
			vegetables.SetActive (isActive);
			break;
		case ItemType.Fish:
			fish.SetActive (isActive);
			break;
		case ItemType.Meat:
			meat.SetActive (isActive);
			break;
		case ItemType.Bacon:
			Bacon.SetActive (isActive);
			break;
		case ItemType.Wet_Seaweed:
			Wet_Seaweed.SetActive (isActive);
			break;
		case ItemType.Dried_Seaweed:
			Dried_Seaweed.SetActive (isActive);
			break;
		case ItemType.Cooked_Vegetables:
			Cooked_Vegetables.SetActive (isActive);
			break;
		case ItemType.Cooked_Fish:
			Cooked_Fish.SetActive (isActive);
			break;
		case ItemType.Cooked_Meat:
			Cooked_Meat.SetActive (isActive);
			break;
		case ItemType.Golden_Fish:
			Golden_Fish.SetActive (isActive);
			break;
		case ItemType.Charcoal:
			charcoal.SetActive (isActive);
			break;
		case ItemType.Cooked_Egg:
			this.Chicken.SetActive (isActive);
			break;
		case ItemType.Biscuit:
			Biscuit.SetActive (isActive);
			break;
		case ItemType.Feather:
			Feather.SetActive (isActive);
			break;
		case ItemType.Egg:
			Egg.SetActive (isActive);
			break;
		case ItemType.Berry:
			Berry.SetActive (isActive);
			break;
		case ItemType.Herb:
			Herb.SetActive (isActive);
			break;
		case ItemType.Iron_Ore:
			Iron_Ore.SetActive (isActive);
			break;
		case ItemType.Steel:
			Steel.SetActive (isActive);
			break;
		case ItemType.Sand:
			Sand.SetActive (isActive);
			break;
		case ItemType.Brick:
			Brick.SetActive (isActive);
			break;
		case ItemType.Glass:
			Glass.SetActive (isActive);
			break;
		case ItemType.Minerals:
			Minerals.SetActive (isActive);
			break;
		case ItemType.Circuit_Board:
			Circuit_Board.SetActive (isActive);
			break;
		case ItemType.Bot:
			Bot.SetActive (isActive);
			break;
		case ItemType.Bronze:
			Bronze.SetActive (isActive);
			break;
		case ItemType.Rope:
			Rope.SetActive (isActive);
			break;
		case ItemType.Motor:
			Motor.SetActive (isActive);
			break;
		case ItemType.Bone:
			Bone.SetActive (isActive);
			break;
		case ItemType.Drumstick:
			Drumstick.SetActive (isActive);
			break;
		case ItemType.Roasted_Coffee_Bean:
			Roasted_Coffee_Bean.SetActive (isActive);
			break;
		case ItemType.Coffee_Bean:
			Coffee_Bean.SetActive (isActive);
			break;
		case ItemType.Battery:
			Battery.SetActive(isActive);
			break;

		}
	}
}
