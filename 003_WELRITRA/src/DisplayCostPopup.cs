/*
 * Clicking the button opens the shared cost popup for the chosen popup type. Reset fills the
 * button reference from the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DisplayCostPopup : MonoBehaviour {
	public CostPopupType costPopupType;
	public Button button;

	private void Reset() {
		this.button = GetComponent<Button>();
	}

	private void Start() {
		button.onClick.AddListener(DisplayCostPopupFunction);
	}

	public void DisplayCostPopupFunction() {
		CostPopup.instance.OpenPopup(costPopupType, null);
	}
}
