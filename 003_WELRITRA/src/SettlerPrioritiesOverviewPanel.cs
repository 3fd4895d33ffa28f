/*
 * One row of the settler priorities overview shows a single character's name, icon, up to two
 * traits and the assigned building's icon. It also offers bulk edits of that character's excluded
 * building set. SetAllGreen replaces the set with a new empty one, and SetAllRed adds every
 * building type the overview lists. Copy and Paste move the set between rows through the
 * overview's copiedExcludedBuildings field. Each edit ends in UpdateUI, which repaints this row's
 * boxes and the overview's counts. DisplayCharacter must run before any button is used, because
 * every edit acts on character.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettlerPrioritiesOverviewPanel : MonoBehaviour
{
    public TextMeshProUGUI settlerNameText;
    public TraitIcon trait0;
    public TraitIcon trait1;
    public Image characterIcon;
    public Image assignedBuilding;
    public Button setAllGreenBtn;
    public Button setAllRedBtn;
    public Button copyBtn;
    public Button pasteBtn;
    public Button button;
    public Transform boxGroup;

    [Header("Auto Assigned")]
    public SPOBox[] spoBoxes;

    public Character character;
    public SettlerPrioritiesOverview settlerPrioritiesOverview;

    private void Awake()
    {
        setAllGreenBtn.onClick.AddListener(SetAllGreen);
        setAllRedBtn.onClick.AddListener(SetAllRed);
        copyBtn.onClick.AddListener(Copy);
        pasteBtn.onClick.AddListener(Paste);
        button.onClick.AddListener(ClickedButton);
    }

    private void ClickedButton()
    {

    }

    private void Copy()
    {
        // A new collection is built from the character's set instead of keeping a reference to the
        // set itself.
        settlerPrioritiesOverview.copiedExcludedBuildings = new(character.excludedBuildings);
        MessageScript.instance.DisplayMessageWithKey("Copied settings");
    }

    private void Paste()
    {
        // Paste does nothing until Copy has been used on some row of this overview.
        if (settlerPrioritiesOverview.copiedExcludedBuildings != null)
        {
            // This replaces the character's set object; the boxes still show the new state because
            // they read character.excludedBuildings afresh in UpdateDisplayedColorUI.
            character.excludedBuildings = new(settlerPrioritiesOverview.copiedExcludedBuildings);
            MessageScript.instance.DisplayMessageWithKey("Pasted settings");
            UpdateUI();
        }
    }

    public void DisplayCharacter(Character c)
    {
        if(spoBoxes.Length == 0)
        {
            spoBoxes = boxGroup.GetComponentsInChildren<SPOBox>();
        }

        character = c;

        settlerNameText.text = c.displayName;
        characterIcon.sprite = c.icon;

        // Only the first two traits are shown; with one trait, trait1 is hidden, and with none,
        // both are.
        if(c.traits.Count > 0)
        {
            trait0.Initialize(c.traits[0]);
            trait0.gameObject.SetActive(true);
        }
        else
        {
            trait0.gameObject.SetActive(false);
        }

        if (c.traits.Count > 1)
        {
            trait1.Initialize(c.traits[1]);
            trait1.gameObject.SetActive(true);
        }
        else
        {
            trait1.gameObject.SetActive(false);
        }

        // This uses Unity's object truth test, so a missing or destroyed building hides the icon.
        if (c.assignedBuilding)
        {
            assignedBuilding.sprite = c.assignedBuilding.data.icon;
            assignedBuilding.gameObject.SetActive(true);
        }
        else
        {
            assignedBuilding.gameObject.SetActive(false);
        }
    }

    private void SetAllGreen()
    {
        character.excludedBuildings = new();
        UpdateUI();
    }

    private void SetAllRed()
    {
        foreach (var icon in settlerPrioritiesOverview.icons)
        {
            character.excludedBuildings.Add(icon.buildingData.buildingType);
        }

        UpdateUI();
    }

    /// <summary>
    /// Call this after any change to the set, because the boxes and counts do not watch it
    /// themselves.
    /// </summary>
    private void UpdateUI()
    {
        foreach (var o in spoBoxes)
        {
            o.UpdateDisplayedColorUI();
        }
        settlerPrioritiesOverview.UpdateAllBuildingNumberTexts();
    }
}
