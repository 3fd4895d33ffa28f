using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Instantiates the GuidebookUI as soon as its used.
/// Holds the information used for Guidebook.
/// This is named Guidebook rather than GuidebookManager because the prefab is attached in UIManager.
/// </summary>
public class Guidebook : MonoBehaviour {
	public Transform parentContainer;
	public GuidebookUI uiPrefab;
	//////////////////////////
	///// UI

	public GuidebookUI guidebookUi;
	public bool isOpen {
		get {
			return guidebookUi != null && guidebookUi.isOpen;
		}
	}

	private void Reset() {
		this.parentContainer = this.transform;
	}

	/// <summary>
	/// Returns true if the guidebookUi was instantiated.
	/// </summary>
	private bool InstantiateUiObjectIfNotYetCreated() {
		// On first creation, the UI opens on the guidebook tab.
		if (guidebookUi == null) {
			guidebookUi = Instantiate(uiPrefab, parentContainer);
			guidebookUi.OpenForTheFirstTime();
			return true;
		}
		return false;
	}

	public void Toggle() {
		// If just created, don't bother toggling it.
		if (!InstantiateUiObjectIfNotYetCreated()) {
			guidebookUi.Toggle();
		}
	}

	public void Display(int index) {
		InstantiateUiObjectIfNotYetCreated();
		guidebookUi.Display(index);
	}

	public void DisplayWikiaItem(ItemType itemTypeToDisplay) {
		InstantiateUiObjectIfNotYetCreated();
		guidebookUi.wikia.Display(itemTypeToDisplay);
	}

	public GuidebookButton GetGuidebookButton(int index) {
		InstantiateUiObjectIfNotYetCreated();
		return guidebookUi.GetGuidebookButton(index);
	}

	public void ClickedGuideButton(int index) {
		InstantiateUiObjectIfNotYetCreated();
		guidebookUi.ClickedGuideButton(index);
	}
}
