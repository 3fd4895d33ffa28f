/*
 * Binds one Trait to an icon button and its popup. Initialize copies the trait's name, description
 * and sprite, hides the icon for TraitType.None, and shows a level label only for multi-level
 * traits when showTraitLevelText is set. It also appends an equipment note to the popup body.
 * Update then rewrites body2 every frame for three trait types, using live totals from the kewi
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TraitIcon : MonoBehaviour
{
    public Image image;
    public PopupScript popup;
    public Button button;
    public Trait trait;
    public TMP_Text traitLevelText;
    public GameObject fromEquipmentIndicator;
    public bool showTraitLevelText;
    public int customIndex { get; private set; }

    public void Initialize(Trait trait)
    {
        this.trait = trait;
        // The body is cleared first so that the equipment note appended below does not pile onto
        // text left from an earlier trait when the icon is reused.
        popup.body = "";

        if (trait.traitType == TraitType.None)
        {
            gameObject.SetActive(false);
        }
        else
        {
            popup.title = trait.nameWithLevel;
            popup.body = trait.desc;
            image.sprite = trait.icon;
            gameObject.SetActive(true);

            // A missing label only logs an error; the popup, sprite and equipment indicator are
            // still set.
            if (traitLevelText == null)
            {
                Debug.LogError("NullReferenceException:TraitIcon.cs: traitLevelText is null!");
            }
            else if (showTraitLevelText && trait.maxLevel > 1)
            {
                traitLevelText.text = trait.level.ToString();
                // Green marks a trait already at its maximum level.
                traitLevelText.color = trait.isMaxed ? Color.green : Color.white;
            }
            else
            {
                traitLevelText.text = "";
                traitLevelText.color = Color.white;
            }
        }

        // This runs for None traits as well, so the indicator follows the equipment flag even
        // while the icon is hidden.
        fromEquipmentIndicator.SetActive(trait.isFromEquipment);
        if (trait.isFromEquipment)
        {
            popup.body += "\n\n<i>" + LoadMessageStrings.GetKey("This trait is granted from equipment.") + "<i>";
        }
    }

    void Update()
    {
        if (trait.traitType == TraitType.GardensGood)
        {
            // Multipliers become percent bonuses here: a farmSpeed of 1.25 shows "+25%", and a cap
            // of 1.5 shows "+50%". Writing to body2 leaves the body text set by Initialize intact.
            popup.body2 = "Current total: +" + Mathf.RoundToInt((Toolbox.instance.birdManager.kewiManager.farmSpeed * 100f) - 100f) + "% " + "(capped at +" + ((Toolbox.instance.birdManager.kewiManager.farmSpeedCap - 1f) * 100f) + "%)."; ;
        }
        else if (trait.traitType == TraitType.SuchA_Flight)
        {
            popup.body2 = "Current total: +" + Mathf.RoundToInt((Toolbox.instance.birdManager.kewiManager.kewiMoveSpeed * 100f) - 100f) + "% " + "(capped at +" + ((Toolbox.instance.birdManager.kewiManager.kewiMoveSpeedCap - 1f) * 100f) + "%).";
        }
        else if (trait.traitType == TraitType.DustyPop)
        {
            popup.body2 = "Current total: +" + Mathf.RoundToInt((Toolbox.instance.birdManager.kewiManager.dustCollectorSpeed * 100f) - 100f) + "% " + "(capped at +" + ((Toolbox.instance.birdManager.kewiManager.farmSpeedCap - 1f) * 100f) + "%).";
        }
    }

    /// <summary>
    /// customIndex is only set here, from the GameObject's name through Toolbox.getIndex.
    /// </summary>
    public void SetIndex() { customIndex = Toolbox.getIndex(name); }
}
