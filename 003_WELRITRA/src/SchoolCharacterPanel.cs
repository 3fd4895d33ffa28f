/*
 * Shows one character's row in the school panel, with trait icons, an add-trait button and an
 * assignment icon. Awake finds the parent SchoolPanel and wires every trait icon and the add
 * button. Each click selects this row's character in the SchoolPanel, highlights the clicked
 * control and opens the matching window. SetCharacter fills the icons from the character's
 * permanent traits. Update refreshes the name with the character's current state each frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SchoolCharacterPanel : MonoBehaviour
{
    public TextMeshProUGUI nameText;

    public TraitIcon[] traitIcons;
    public Button addTraitButton;
    public Button button;
    public TabButton tabButton;
    public Image assignedBuildingIcon;

    [HideInInspector]
    public Character character;

    SchoolPanel schoolPanel;

    /// <summary>
    /// Runs in the editor when the component is reset, collecting the trait icons under this row.
    /// </summary>
    private void Reset()
    {
        traitIcons = GetComponentsInChildren<TraitIcon>();
    }

    private void Awake()
    {
        schoolPanel = GetComponentInParent<SchoolPanel>();

        // Add listeners to each trait icon
        foreach (TraitIcon ti in traitIcons)
        {
            ti.showTraitLevelText = true;
            // The foreach variable is fresh on each iteration, so every listener reports its own
            // icon.
            ti.button.onClick.AddListener(() =>
            {
                ClickedTraitIcon(ti);
            });
        }
        addTraitButton.onClick.AddListener(ClickedLearnNewTraitButton);
    }

    void ClickedTraitIcon(TraitIcon traitIcon)
    {
        SelectCharacter();
        schoolPanel.ShowGlow(this, traitIcon.transform);
        schoolPanel.SelectTrait(traitIcon.trait);
        schoolPanel.OpenTraitInfoPanel();
    }

    void ClickedLearnNewTraitButton()
    {
        // The panel is reopened before the character is selected and the new-trait window is
        // opened.
        schoolPanel.ReopenPanel();
        SelectCharacter();
        schoolPanel.ShowGlow(this, addTraitButton.transform);
        schoolPanel.OpenChooseNewTraitToLearnWindow();
        Game.current.hasClickedAddNewTraitButton = true;
        // The learn button is hidden while choosing a new trait.
        schoolPanel.learnTraitButton.gameObject.SetActive(false); // Hide the learn button on the info panel
    }

    private void Update()
    {
        if (character != null)
        {
            nameText.text = character.displayName + "<color=grey> - " + character.getStateDisplayString();
        }
    }

    public void SetCharacter(Character c)
    {
        this.character = c;

        // Icons beyond the trait count are hidden. With 2 traits and 4 icons, icons 0 and 1 are
        // initialized and icons 2 and 3 are turned off.
        for (int i = 0; i < traitIcons.Length; i++)
        {
            if (character.traitEffects.permTraits.Count > i)
            {
                traitIcons[i].Initialize(character.traitEffects.permTraits[i]);
            } else
            {
                traitIcons[i].gameObject.SetActive(false);
            }
        }
        // The add button appears only while permanent traits are below maxTraitCount.
        addTraitButton.gameObject.SetActive(character.traitEffects.GetPermanentTraitCount() < character.traitEffects.maxTraitCount);

        // Parrots show their own icon with an empty tooltip. Other characters show their assigned
        // building, or nothing if unassigned.
        if (c.characterType == CharacterType.Parrot)
        {
            this.assignedBuildingIcon.sprite = c.icon;
            assignedBuildingIcon.GetComponent<PopupScript>().body = "";
            assignedBuildingIcon.gameObject.SetActive(true);
        } else if (c.assignedBuilding)
        {
            this.assignedBuildingIcon.sprite = c.assignedBuilding.data.icon;
            // When the recipe has outputs, the tooltip adds the first output's sprite under the
            // building name.
            bool hasRecipe = c.assignedBuilding.hasRecipe && c.assignedBuilding.recipe.outputs.Length > 0;
            assignedBuildingIcon.GetComponent<PopupScript>().body = c.assignedBuilding.data.displayName + (hasRecipe ? "\n" + Item.GetSprite(c.assignedBuilding.recipe.outputs[0]) : "");
            assignedBuildingIcon.gameObject.SetActive(true);
        } else
        {
            assignedBuildingIcon.gameObject.SetActive(false);
        }
    }

    void SelectCharacter()
    {
        schoolPanel.SelectCharacter(character);
    }
}
