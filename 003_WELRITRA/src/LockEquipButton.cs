/*
 * Button that flips the isLocked flag on whichever equip EquipStatsUI last reported through
 * onSelectEquip. ManualStart has to be called first to wire the click and selection handlers, and
 * a selection has to arrive before any click. Each change relabels the button and reinitializes
 * the inventory buttons showing that equip.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Toggles the lock on the currently selected equip.
/// </summary>
public class LockEquipButton : MonoBehaviour
{
    public EquipInventory equipInventory;
    public EquipStatsUI equipStatsUi;
    public Button button;
    public TMP_Text text;

    private Equip equip;

    public LocalizedString unlockStringRef = new LocalizedString("GeneralTable", "Unlock");
    public LocalizedString lockStringRef = new LocalizedString("GeneralTable", "Lock");

    public void ManualStart()
    {
        button.onClick.AddListener(ClickedBtn);
        equipStatsUi.onSelectEquip += OnSelectEquip;
    }

    private void ClickedBtn()
    {
        equip.isLocked = !equip.isLocked;
        UpdateBtnText();
    }

    public void OnSelectEquip(Equip equip)
    {
        this.equip = equip;
        UpdateBtnText();
    }

    private void UpdateBtnText()
    {
        // The label names the action a click will take, so a locked equip shows "Unlock".
        text.text = equip.isLocked ? unlockStringRef.GetLocalizedString() : lockStringRef.GetLocalizedString();

        // Refresh the inventory buttons showing this equip.
        foreach (EquipButton btn in equipInventory.equipButtons)
        {
            if (btn.equip == equip)
            {
                btn.Reinitialize();
            }
        }
    }
}
