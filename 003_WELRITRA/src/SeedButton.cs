/*
 * One entry in a seed panel. It takes its slot number from its object name, shows a 1-based
 * shortcut key for the first nine slots, and forwards clicks and hover to the owning SeedPanel,
 * passing itself. The panel drives its look through SetGreyscale, SetHungerText and
 * SetRecipeToShowWhenHovering. It can also ask CheckIfLockedByOtherRequirements whether a cauldron
 * recipe lacks ingredients in the inventory.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SeedButton : MonoBehaviour
{
    [HideInInspector] public int index = -1;
    public SeedPanel seedPanel;
    public TextMeshProUGUI text, shortcutKeyText, hungerText;
    public Button button;
    public Image icon;
    public PopupScript popupScript;
    public ShowRecipeTooltip showRecipeTooltip;
    public Material greyscaleMat;

    [HideInInspector] public ResearchType researchRequired;
    [HideInInspector] public bool isGrayscale, isLockedByResearch, isDifferentIsland;

    //Lithium Extractor
    [Header("Lithium Extractor")] 
    public GameObject arrow;
    public Image inputIcon;
    public Image outputIcon;

    void Awake()
    {
        index = Toolbox.getIndex(name);
        // Displays index + 1, so slot 0 shows key 1 and slot 8 shows key 9.
        shortcutKeyText.text = (index + 1).ToString() ?? "";

        //>9 index buttons dont have keys.
        if (index >= 9) shortcutKeyText.transform.parent.gameObject.SetActive(false);

        button.onClick.AddListener(()=> seedPanel.ClickedSeedButton(this));
    }

    public void SetHungerText(PanelType panelType, ItemData itemData)
    {
        if (panelType == PanelType.FeedPanel)
            hungerText.text = "+" + itemData.hungerRestoredForBirds + " " + Item.GetName(ItemType.Seeds);
    }
    public bool CheckIfLockedByOtherRequirements(BuildingScript bs, ItemType itemType)
    {
        if (bs.buildingType == BuildingType.Cauldron)
        {
            if (itemType == ItemType.CookedPorklingSoup)
                return Inventory.instance.getItemCount(ItemType.CookedFish) == 0 && Inventory.instance.getItemCount(ItemType.Fish) == 0 && Inventory.instance.getItemCount(ItemType.PorklingMeat) == 0;
            else if (itemType == ItemType.CookedFish)
                return Inventory.instance.getItemCount(ItemType.Fish) == 0 && Inventory.instance.getItemCount(ItemType.PorklingMeat) == 0;
            else if (itemType == ItemType.CookedPorklingMeat)
                return Inventory.instance.getItemCount(ItemType.PorklingMeat) == 0;
        }

        return false;
    }
    public void OnPointerEnter()
    {
        // Re-reads the index if it still holds the -1 default, so the panel is never handed an
        // unset slot.
        if (index == -1) index = Toolbox.getIndex(name);
        seedPanel.OnMouseHoverOverSeedButton(this);
    }
    public void SetGreyscale(bool isGrayscale)
    {
        this.isGrayscale = isGrayscale;

        // Setting the material to null restores the default UI material; a greyscale button also
        // stops accepting clicks.
        button.image.material = isGrayscale ? greyscaleMat : null;
        icon.material = isGrayscale ? greyscaleMat : null;
        button.interactable = !isGrayscale;
    }

    public void SetRecipeToShowWhenHovering(Recipe recipe)
    {
        showRecipeTooltip.SetRecipe(recipe);
    }
}
