/*
 * Drives one category tab of the building bar. Awake reads the tab number from the object's name.
 * Start wires the click to the parent BuildingButtons' selectTab, builds the hover tooltip, caches
 * this tab's building types and subscribes to locale changes; OnDestroy removes that subscription.
 * UpdateActiveSelf shows or hides the tab from the player's location and the current island. Each
 * frame, Update lights the "new" tag while any cached building type is still flagged as new.
 * UpdateShortcutKeyText and UpdatePopupscript keep the shortcut badge and the tooltip text in
 * step.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;
using NaughtyAttributes;

public class BaseButton : MonoBehaviour
{
    [Header("Visibility")]
    [Tooltip("True for the tools button only, which is visible regardless of where u are and what island.")]
    public bool alwaysShown;
    [HideIf("alwaysShown")] public bool showInAir;
    [HideIf("alwaysShown")] public bool showInSpace;
    [HideIf("alwaysShown")] public bool showOnLand = true;
    [HideIf("alwaysShown")] public bool showUnderwater = true;
    [Tooltip("If this building is shown on more than one island, set additional island here. Do not include the island already set above in 'island' variable")]
    public IslandType[] islands = new IslandType[0];
    [Tooltip("What island is this tab shown on. Set to -1 to show on all islands. Set to -2 to show on all islands except home island0")]
    public IslandType island;
    /// <summary>
    /// This is the tab number passed to selectTab and GetButtonOrder. Tabs 18 and 26 are also gated
    /// in UpdateActiveSelf.
    /// </summary>
    [HideInInspector] public int index;

    public bool isLocked;
    public GameObject newTag;
    public Image image;
    public BuildingButtons buildingButtons;
    public TextMeshProUGUI categoryText, shortcutKeyText;
    public ResearchData researchRequired;
    public LocalizedString hoverTooltip, researchXToUnlock, shortcut;
    BuildingType[] buildingTypes;

    private void Reset()
    {
        buildingButtons = GetComponentInParent<BuildingButtons>();
    }

    private void Awake()
    {
        index = Toolbox.getIndex(name);
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { ClickedTabButton(); });
        UpdatePopupscript();
        buildingTypes = BuildingManager.instance.buildingButtons.GetButtonOrder(index);
        LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
    }

    public void UpdateActiveSelf()
    {
        // Any one matching location makes the tab visible; island rules are applied only when a
        // location matched or the tab is always shown.
        bool show = Toolbox.instance.player.character.isUnderwater && showUnderwater;
        show |= Toolbox.instance.player.character.isOnLand && showOnLand;
        show |= Toolbox.instance.player.character.isInAir && showInAir;
        show |= Toolbox.instance.player.character.isInSpace && showInSpace;
        if (show || alwaysShown)
        {
            // Worked example: the player is on land with showOnLand set, currentIsland is 2,
            // island is 0 and islands is empty. The tab is hidden unless showAllTabs or
            // alwaysShown is set. The "all except home" rule below applies only inside this block,
            // so a location must match first or the tab must be always shown.
            show &= Game.current.currentIsland == (int)island || island == IslandType.All_Islands || islands.Contains((IslandType)Game.current.currentIsland);
            show |= buildingButtons.showAllTabs;
            show |= alwaysShown;
            show |= Game.current.currentIsland != 0 && island == IslandType.All_Islands_Except_Home;
        }
        gameObject.SetActive(show);

        // These checks run after the main decision, so tabs 18 and 26 stay hidden without their
        // game data flags even when alwaysShown or showAllTabs is set.
        if (index == 18 && !Main.instance.gameData.hasColoredDecks)
        {
            gameObject.SetActive(false);
        }

        if (index == 26 && !Main.instance.gameData.hasClownfish)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
    }

    private void OnSelectedLocaleChanged(Locale locale)
    {
        UpdatePopupscript();
    }

    public void UpdateShortcutKeyText(int shortcutKeyToShow)
    {
        // Positions 1 to 10 show a digit, with 10 shown as 0. Position 11 and above, and all
        // mobile builds, hide the badge's parent object.
        if (Game.isMobile() || shortcutKeyToShow >= 11)
        {
            shortcutKeyText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (shortcutKeyToShow == 10)
                shortcutKeyToShow = 0;
            shortcutKeyText.transform.parent.gameObject.SetActive(true);
            shortcutKeyText.text = shortcutKeyToShow + "";
            UpdatePopupscript();
        }
    }

    /// <summary>
    /// Holds the base tooltip text captured on the first call. Later calls restore it before
    /// appending, so the research and shortcut lines do not pile up across locale changes or
    /// shortcut updates.
    /// </summary>
    string originalPopupBody = "";
    bool hasSetOriginalPopupBody;
    public void UpdatePopupscript()
    {
        PopupScript popup = GetComponent<PopupScript>();
        if (!hasSetOriginalPopupBody)
        {
            // On the first call the body is only read and not written. It comes from the localized
            // hoverTooltip, or from the popup's existing body in fast-play mode.
            if (!Main.instance.enterPlayModeData.isFastPlayMode)
            {
                if (!hoverTooltip.IsEmpty)
                    originalPopupBody = hoverTooltip.GetLocalizedString();
            }
            else
            {
                originalPopupBody = popup.body;
            }
            hasSetOriginalPopupBody = true;
        }
        else
        {
            popup.body = originalPopupBody;
        }
        // The research and shortcut lines are added only in fast-play mode. The research line is
        // prepended in grey with the research name in cyan.
        if (researchRequired != null && !Game.current.CheckIfHasResearched((int)researchRequired.researchType) && Main.instance.enterPlayModeData.isFastPlayMode)
            popup.body = "<color=grey>" + string.Format(researchXToUnlock.GetLocalizedString(), "<color=#00ffff>" + researchRequired.displayName + "</color>") + "</color>\n" + popup.body;
        if (shortcutKeyText.gameObject.activeInHierarchy && Main.instance.enterPlayModeData.isFastPlayMode)
            popup.body += "\n<color=yellow>" + shortcut.GetLocalizedString() + ": " + shortcutKeyText.text + "</color>";
        popup.title = categoryText.text;
    }

    void Update()
    {
        // Tab 0 refetches its building-type list every frame, while other tabs keep the list
        // cached in Start.
        if (index == 0)
            buildingTypes = BuildingManager.instance.buildingButtons.GetButtonOrder(index);
        // The tag is cleared every frame and turned back on if any type is still flagged, so a
        // locked tab never shows it.
        newTag.SetActive(false);
        if (!isLocked)
            foreach (BuildingType buildingType in buildingTypes)
                if (BuildingButton.CheckIfShouldShowNewTag(buildingType))
                    newTag.SetActive(true);
    }

    public void ClickedTabButton()
    {
        buildingButtons.selectTab(index);
    }

    /// <summary>
    /// This editor button points hoverTooltip at a GeneralTable entry keyed by the tab number
    /// padded to three digits. For example, tab 7 becomes "BaseButtonTooltip_007".
    /// </summary>
    [Button]
    void SetTooltipLocalizeStringReference()
    {
        hoverTooltip = new LocalizedString("GeneralTable", "BaseButtonTooltip_" + Toolbox.getIndex(name).ToString("D3"));
    }
}
