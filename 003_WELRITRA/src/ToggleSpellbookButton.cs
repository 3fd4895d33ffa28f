/*
 * Wires a UI button to toggle the spellbook, and hides the button unless the saved game has the
 * wizard island.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpellbookButton : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(ClickedBtn);
		base.gameObject.SetActive(Main.instance.gameData.hasWizardIsland);
	}

	private void ClickedBtn()
	{
		Singleton<WizardCanvas>.instance.TryToToggleSpellbook();
	}
}
