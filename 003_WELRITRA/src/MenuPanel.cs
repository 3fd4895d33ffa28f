/*
 * In-game tabbed menu panel. Initialize runs once: it moves the shared settings panel under this
 * panel as the last tab, binds the character panel to the player, and hooks the shortcut-keys
 * panel's open and close events to hide and show the close button (unhooked in OnDestroy).
 * SelectTab shows the panel with only the chosen tab active. ToggleTab closes the panel when the
 * tab already open is asked for again.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public GameObject[] tabs;
    public CharPanel charPanel;
    public Transform blackTransBg;
    public StatsText statsText;
    public CharactersPanel charactersPanel;
    public GameObject closeButton;
    public GameObject tabButtons;

    private bool initialized;

    public bool isOpen => gameObject.activeSelf;

    public const int CHARACTERS_PANEL_TAB = 7;

    public void OpenForTheFirstTime()
    {
        Initialize();
    }

	public void Initialize()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        
        CanvasGlobal.instance.settingsPanel.transform.SetParent(transform);
        // blackTransBg is made first sibling after the settings panel, so it ends up beneath it in
        // draw order.
        CanvasGlobal.instance.settingsPanel.transform.SetAsFirstSibling();
        CanvasGlobal.instance.settingsPanel.transform.localScale = Vector3.one;
        blackTransBg.SetAsFirstSibling();
        // Puts the settings panel in the last slot, so its tab index is tabs.Length - 1.
        tabs[tabs.Length - 1] = CanvasGlobal.instance.settingsPanel.gameObject;

        charPanel.character = Toolbox.instance.player.character;

        CanvasGlobal.instance.shortcutKeysManager.onOpen += HideCloseBtn;
        CanvasGlobal.instance.shortcutKeysManager.onClose += ShowCloseBtn;

        if (closeButton == null)
        {
            Debug.LogError("CloseButton is null!");
        }
    }

    void HideCloseBtn()
    {
        closeButton.SetActive(false);
    }

    void ShowCloseBtn()
    {
        closeButton.SetActive(true);
    }

    void OnDestroy()
    {
        CanvasGlobal.instance.shortcutKeysManager.onOpen -= HideCloseBtn;
        CanvasGlobal.instance.shortcutKeysManager.onClose -= ShowCloseBtn;
    }

    /// <summary>
    /// Example: with the panel open on tab 7, toggleSettlersTab closes it; open on tab 0, the same
    /// call switches to tab 7.
    /// </summary>
    public void ToggleTab(int tabIndex)
    {
        if (gameObject.activeSelf)
        {
            if (currentTab != tabIndex)
            {
                SelectTab(tabIndex);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(true);
            SelectTab(tabIndex);
        }
    }
    public bool IsTabOpen(int tabIndex)
    {
        return tabs[tabIndex].activeSelf;
    }

    private void OnEnable()
    {
        // The settings tab is turned off by Close, so reopening the panel on it turns it back on.
        if (currentTab == (tabs.Length - 1)) { tabs[tabs.Length - 1].SetActive(true); }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (currentTab == (tabs.Length - 1)) { tabs[tabs.Length - 1].SetActive(false); }
    }

    public void ClickedTabButton(GameObject button)
    {
        // The tab index comes from the button's name through Toolbox.getIndex.
        SelectTab(Toolbox.getIndex(button.name));
    }

    public void SelectTab(int tabIndex)
    {
        gameObject.SetActive(true);
        currentTab = tabIndex;
        int i = 0;
        // Tabs are matched by array position, and every other tab is deactivated.
        foreach (GameObject go in tabs)
        {
            go.SetActive(i == tabIndex);
            i++;
        }

        // 12/30/24 update settlers panel right away
        if (tabIndex == CHARACTERS_PANEL_TAB)
        {
            // The mini panel opens only when the info panel is open on a building that can take
            // workers.
            var openMiniPanel = Toolbox.instance.infoPanel.isOpen && Toolbox.instance.infoPanel.building != null &&
                                Toolbox.instance.infoPanel.building.data.canAssignWorkers;
            Toolbox.instance.charactersPanel.open(openMiniPanel, false);
        }
    }

    public void toggleCharacterTab()
    {
        ToggleTab(0);
    }

    public void toggleSettlersTab()
    {
        ToggleTab(CHARACTERS_PANEL_TAB);
    }

    public void ShowPatchNotesTab()
    {
        gameObject.SetActive(true);
        SelectTab(3);
    }

    public void OpenWorldSettingsTab()
    {
        gameObject.SetActive(true);
        SelectTab(9);
    }

    public void ShowJobInspectorTab()
    {
        gameObject.SetActive(true);
        SelectTab(10);
    }

    public const int BUILDING_PRIORITIES_TAB = 6;

    public void ToggleSettingsTab()
    {
        ToggleTab(tabs.Length - 1);
    }

    /// <summary>
    /// -1 means no tab has been selected yet, so the settings-tab checks in OnEnable and Close fail
    /// until SelectTab runs.
    /// </summary>
    public int currentTab = -1;
}
