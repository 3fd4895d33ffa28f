/*
 * Opens a CharacterEquipWindow built once from a prefab and reused after that, and tracks the
 * Equip picked in the idle adventure panel for its stats view. instance is set in Start, so it
 * stays null until this Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipUI : UIPanel
{
    public static EquipUI instance;
    public CharacterEquipWindow uiPrefab, uiObject;
    public bool isOpen => uiObject != null && uiObject.isOpen;

    private void Start()
    {
        instance = this;
    }

    public void OpenPanel(Character character)
    {
        if (uiObject == null)
        {
            // The window is built under the object named "Canvas~" and then moved under this
            // panel.
            uiObject = Instantiate(uiPrefab, GameObject.Find("Canvas~").transform);
            uiObject.transform.SetParent(transform);
        }

        uiObject.Open(character);
    }

    // The idle adventure's equipment panel: the equip picked in the inventory shows in the stats
    // panel beside it.
    public EquipStatsUI equipStatsUI;
    public EquipInventory equipInventory;
    public Equip selectedEquip { get; private set; }

    public void Select(Equip equip)
    {
        selectedEquip = equip;
        // The stats panel is optional; the selection is recorded even without it.
        if (equipStatsUI != null)
        {
            equipStatsUI.gameObject.SetActive(true);
            equipStatsUI.UpdateUI(equip);
        }
    }

    public void Deselect()
    {
        selectedEquip = null;
        if (equipStatsUI != null)
        {
            equipStatsUI.Close();
        }
    }

    /// <summary>
    /// Rebuilds every equip button, then refreshes the stats for a remaining selection.
    /// </summary>
    public void UpdateUI()
    {
        if (equipInventory != null)
        {
            foreach (EquipButton btn in equipInventory.equipButtons)
            {
                btn.Reinitialize();
            }
        }
        if (selectedEquip != null && equipStatsUI != null)
        {
            equipStatsUI.UpdateUI(selectedEquip);
        }
    }
}
