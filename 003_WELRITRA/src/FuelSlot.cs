/*
 * Drives the jetpack fuel slot in the HUD: the jetpack and fuel icons, their popup texts, the
 * countdown to the next fuel unit with its fill, and the flight-duration bar. OnEnable takes the
 * local player's jetpack and calls Initialize. Update then refreshes the bar and countdown every
 * frame and calls Initialize again, so the icons and popups follow inventory changes while the
 * slot is shown. When game data has no jetpack feature, Initialize disables the component, which
 * stops those per-frame updates.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class FuelSlot : MonoBehaviour {
	public Image resourceIcon;
	public PopupScript fuelPopupScript;
	public PopupScript jetpackPopupScript;
	public Image consumptionFill;
	public Image jetpackIcon;
	public TMP_Text text;
	private Jetpack jetpack;
	private bool hasAnyJetpack;

	[Header("Fuel UI")]
	public BarScript barScript;

	public GameObject FuelSlotIcons;

	private void OnEnable() {
		if (jetpack == null) {
			jetpack = PlayerManager.LocalPlayerInstance.playerScript.jetpack;
			fuelPopupScript.title = LoadMessageStrings.GetKey("Jetpack fuel");
		}

		Initialize(jetpack.fuelType);
	}

	public void Initialize(ItemType fuelType) {
		// Update reads this cached flag to decide whether to show the countdown, so it is
		// refreshed on every Initialize call.
		hasAnyJetpack = InventoryBonuses.instance.hasAnyJetpack;

		if (hasAnyJetpack) {
			ItemData itemData = Inventory.instance.getItemData(fuelType);
			fuelPopupScript.body = itemData.displayName;
			// The advanced jetpack's icon and texts are used when hasJetpack2 is set; otherwise
			// the basic jetpack's are used.
			ItemData jetpackItemData = Inventory.instance.getItemData(InventoryBonuses.instance.hasJetpack2 ? ItemType.JetpackAdvanced : ItemType.Jetpack);
			jetpackIcon.sprite = jetpackItemData.icon;
			resourceIcon.sprite = itemData.icon;
			jetpackPopupScript.title = jetpackItemData.displayName;
			jetpackPopupScript.body = jetpackItemData.displayDesc;
			jetpackIcon.color = Color.white;
			resourceIcon.color = Color.white;
		}
		else {
			jetpackPopupScript.title = "";
			// Without a jetpack, both popups show the same localized text, the jetpack icon turns
			// red and the fuel icon drops to 30% alpha.
			fuelPopupScript.body = (jetpackPopupScript.body = LoadMessageStrings.GetKey("No jetpack equipped"));
			jetpackIcon.color = Color.red;
			resourceIcon.color = new Color(1f, 1f, 1f, 0.3f);
		}

		if (!Main.instance.gameData.hasJetpack) {
			jetpackIcon.gameObject.SetActive(false);
			enabled = false;
			FuelSlotIcons.SetActive(false);
			text.text = "-";
			consumptionFill.fillAmount = 0f;
		}
	}

	private void Update() {
		if (jetpack == null) {
			jetpack = FindObjectOfType<Jetpack>();
		}

		barScript.setValues(jetpack.durationFlying, jetpack.maxFlightDuration);
		if (hasAnyJetpack) {
			FuelSlotIcons.SetActive(true);
			text.text = Mathf.CeilToInt(Game.current.durationLeftToConsumeNextJetpackFuel).ToString() + "s";
			// Fill is the fraction of the current unit left. With 7.5 s left of a 15 s unit, the
			// fill is 0.5 and the text reads "8s" after rounding up.
			consumptionFill.fillAmount = Game.current.durationLeftToConsumeNextJetpackFuel / jetpack.totalFuelDuration;
		}
		else {
			FuelSlotIcons.SetActive(false);
			text.text = "-";
			consumptionFill.fillAmount = 0f;
		}

		// IconHandler runs after the branch above, so its flying check decides whether the fuel
		// icons end up visible this frame.
		IconHandler();
		Initialize(jetpack.fuelType);
	}

	void IconHandler() {
		if (jetpack.isFlying && PlayerManager.LocalPlayerInstance.playerScript.jetpack.isGhost == false) {
			FuelSlotIcons.SetActive(true);
			return;
		}

		FuelSlotIcons.SetActive(false);
	}
}
