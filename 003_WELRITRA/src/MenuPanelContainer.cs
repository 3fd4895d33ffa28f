/*
 * Creates a menu panel from a prefab under a parent transform the first time it is needed, then
 * passes tab commands on to it. Every public command first calls
 * InstantiateUiObjectIfNotYetCreated, so the panel is built on first use and each command then
 * acts on that one stored instance. isOpen and hasInstantiatedObject read the same menuPanel field
 * without creating anything.
 */
using UnityEngine;

public class MenuPanelContainer : MonoBehaviour
{
	public Transform parentContainer;

	public MenuPanel uiPrefab;

	public MenuPanel menuPanel;

	public bool isOpen => menuPanel != null && menuPanel.isOpen;

	public bool hasInstantiatedObject => menuPanel != null;

	/// <summary>
	/// Reset runs when the component is added or reset in the editor, and sets the parent to this
	/// object's own transform.
	/// </summary>
	private void Reset()
	{
		parentContainer = base.transform;
	}

	public void InstantiateUiObjectIfNotYetCreated()
	{
		// Only the first call instantiates and calls OpenForTheFirstTime; later calls reuse the
		// stored panel.
		if (menuPanel == null)
		{
			menuPanel = Object.Instantiate(uiPrefab, parentContainer);
			menuPanel.OpenForTheFirstTime();
		}
	}

	public void SelectTab(int index)
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.SelectTab(index);
	}

	public void ToggleTab(int index)
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.ToggleTab(index);
	}

	public void OpenTab(int index)
	{
		InstantiateUiObjectIfNotYetCreated();
		// Toggles only when the panel is closed or the requested tab isn't already showing, so a
		// tab that is already open is not toggled shut.
		if (!isOpen)
		{
			menuPanel.ToggleTab(index);
		}
		else if (!menuPanel.IsTabOpen(index))
		{
			menuPanel.ToggleTab(index);
		}
	}

	public void Close()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.Close();
	}

	public void ToggleSettingsTab()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.ToggleSettingsTab();
	}

	public void toggleCharacterTab()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.toggleCharacterTab();
	}

	public void ShowPatchNotesTab()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.ShowPatchNotesTab();
	}

	public void OpenWorldSettingsTab()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.OpenWorldSettingsTab();
	}

	public void ShowJobInspectorTab()
	{
		InstantiateUiObjectIfNotYetCreated();
		menuPanel.ShowJobInspectorTab();
	}

	public bool IsTabOpen(int menuPanelTabIndex)
	{
		if (isOpen)
		{
			return menuPanel.currentTab == 6;
		}
		return false;
	}
}
