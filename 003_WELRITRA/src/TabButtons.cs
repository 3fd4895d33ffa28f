/*
 * Keeps one tab page visible at a time and marks its TabButton as selected. OpenTab(int) finds the
 * button with that index, initializing any that have not woken, and OpenTab(TabButton) shows only
 * the matching page and selects only that button. Each frame an optional underline eases toward
 * the current tab.
 */
using UnityEngine;

public class TabButtons : MonoBehaviour
{
    public GameObject[] tabs;
    [Header("Short line animation")]
    public RectTransform shortLine; //line underneath tabbuttons that turns invisible
    /// <summary>
    /// -1 means no tab is open; DeselectAllBtns puts it back to -1.
    /// </summary>
    public int currentTab { get; private set; } = -1;


    [Tooltip("If value is 0, it will click button[0]. Default value of -1 means it won't do anything in Start")]
    public int buttonToPressOnStart = -1;
    public TabButton[] tabButtons; 

    public float lineMoveSpeed = 15;
    public bool setWidthInUpdate = true;

    [Tooltip("If true, buttons are deselected when this panel is closed. (so they dont show orange buttons when panel is re-opened)")]
    public bool onDisableDeselectButtons;
    void Start()
    {
        // Includes inactive buttons. buttonToPressOnStart must be a valid array position, but
        // OpenTab then matches it against button indexes.
        tabButtons = GetComponentsInChildren<TabButton>(true);

        if (buttonToPressOnStart >= 0 && buttonToPressOnStart < tabButtons.Length)
            OpenTab(buttonToPressOnStart);
    }
    void Update()
    {
        if(shortLine != null)
        {
            if(setWidthInUpdate)
            shortLine.sizeDelta = new Vector2(tabButtons[0].button.image.rectTransform.sizeDelta.x, shortLine.sizeDelta.y);

            if(currentTab != -1)
            {
                Vector3 pos = GetTabButtonWithIndex(currentTab).transform.position;
                pos.y = shortLine.transform.position.y;
                // Unscaled time keeps the line moving while the time scale is 0. At 60 fps and
                // speed 15, each frame covers about a quarter of the remaining gap.
                shortLine.position = Vector3.Lerp(shortLine.position, pos, Time.unscaledDeltaTime * lineMoveSpeed);
            }
        }
    }

    private void OnDisable()
    {
        if(onDisableDeselectButtons)
        {
            DeselectAllBtns();
        }
    }

    public void DeselectAllBtns()
    {
        for (int i = 0; i < tabButtons.Length; i++)
        {
            tabButtons[i].SetSelected(false);
        }
        currentTab = -1;
    }

    public TabButton GetTabButtonWithIndex(int index)
    {
        foreach (var button in tabButtons)
        {
            if (button.index == index)
                return button;
        }
        Debug.LogError("Error: Couldn't find tabButton with index:" + index);
        // Logs, then falls back to the first button, so an unknown index still yields a button.
        return tabButtons[0];
    }
    public void OpenTab(int index)
    {
        //Check for hasAwoken, because opening tab sets GameObject active in Start, and tabButtons is without inactive.
        if (tabButtons == null || tabButtons.Length != transform.childCount)
            tabButtons = GetComponentsInChildren<TabButton>(true);

        // Opens the first button whose index matches and stops; nothing happens when none matches.
        foreach (var button in tabButtons)
        {
            if(!button.hasAwoken)
                button.Initialize();
            if (button.index == index)
            {
                OpenTab(button);
                return;
            }
        }
    }
    public void OpenTab(TabButton tabButton)
    {
        // Pages are matched by the button's index against positions in tabs, so tabs must be
        // ordered by button index.
        int i = currentTab = tabButton.index;

        if (tabButtons == null || tabButtons.Length != transform.childCount)
            tabButtons = GetComponentsInChildren<TabButton>(true);

        for (int j = 0; j < tabs.Length; j++)
        {
            tabs[j].SetActive(j == i);
        }
            
        for (int j = 0; j < tabButtons.Length; j++)
        {
            tabButtons[j].SetSelected(tabButtons[j] == tabButton);
        }
    }
}
