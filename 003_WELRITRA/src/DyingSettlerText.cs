/*
 * Once a second, counts the characters that can lose hunger and thirst and are in the near-death
 * state, then shows that count followed by the localized "Dying" label. The image shows only while
 * both flags hold: the panel flag set through SetPanelActiveSelf, and a count above zero. The
 * image is hidden by scaling it to zero rather than by deactivating it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DyingSettlerText : MonoBehaviour {
	private bool isActive = true;
	private bool isVisible = false;
	public TextMeshProUGUI settlerText;
	public Image image;

	private void Reset() {
		this.settlerText = GetComponent<TextMeshProUGUI>();
		this.image = GetComponentInParent<Image>();
	}

	private void Start() {
		StartCoroutine(Tick());
	}

	public void SetPanelActiveSelf(bool isActive) {
		this.isActive = isActive;
		UpdateVisibility();
	}

	private IEnumerator Tick() {
		while (true) {
			int dyingCount = 0;
			foreach (Character character in Toolbox.instance.characterManager.characters) {
				if (character.canLoseHungerThirst && character.loseHungerThirstHappiness.isInNearDeathState) {
					dyingCount++;
				}
			}
			if (dyingCount == 0) {
				isVisible = false;
			} else {
				isVisible = true;
				settlerText.text = dyingCount.ToString() + " " + LoadGeneralStrings.GetKey("Dying");
			}

			UpdateVisibility();
			yield return new WaitForSeconds(1);
		}
	}

	private void UpdateVisibility() {
		image.transform.localScale = (isActive && isVisible) ? Vector3.one : Vector3.zero;
	}
}
