/*
 * Shows the potion grid. Each child button gets the potion type of its row and a 1-based position
 * within that row. Opening records the potions seen and begins inventory viewing, disabling ends
 * the viewing, and closing clears every button's red dot. The grid re-initialises when a spell
 * levels up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PotionUI : UIPanel
{
    const int POTIONS_PER_ROW = 6;
    public Image icon;
    public TMP_Text potionNameText, potionDescText;

    public PotionButton[] potionBtns;


    void Start()
    {
        potionBtns = GetComponentsInChildren<PotionButton>(true);
        UpdateUI();
        onClose += HideAllRedDotsOnPotionButtons;

        Perks.instance.onLevelUpSpell += this.UpdateUI;
    }

    private void OnDestroy()
    {
        onClose -= HideAllRedDotsOnPotionButtons;
        if (Perks.instance != null)
        {
            Perks.instance.onLevelUpSpell -= this.UpdateUI;
        }
    }

    void HideAllRedDotsOnPotionButtons()
    {
        foreach (PotionButton physicalBtn in potionBtns)
        {
            physicalBtn.OnClose();
        }
    }

    public void UpdateUI()
    {
        int buttonIndex = 0;
        foreach (PotionButton physicalBtn in potionBtns)
        {
            // Six buttons per row: button 7 gets row 1 and position 2.
            int rowIndex = buttonIndex / POTIONS_PER_ROW;
            int positionIndex = buttonIndex % POTIONS_PER_ROW + 1;

            BuffType value = PotionManager.potionTypes[rowIndex];
            physicalBtn.Initialize(value, positionIndex);
            buttonIndex++;
        }

        potionBtns[0].OnPointerExit(null);
    }

    void OnEnable()
    {
        int currentNumberOfPotions = PotionInventory.instance.GetTotalPotionCount();
        // Keeps the highest potion count seen so far.
        if (Game.current.mostNumberOfPotionsSeen < currentNumberOfPotions)
        {
            Game.current.mostNumberOfPotionsSeen = currentNumberOfPotions;
        }

        // Marks every collected potion as seen before acknowledging new ones.
        Game.current.potionsSeenCollectedLifetime = Game.current.potionsCollectedLifetime;

        PotionInventory.instance.AcknowledgeAllNew();
        PotionInventory.instance.BeginViewing();
    }

    private void OnDisable()
    {
        if (PotionInventory.instance != null)
        {
            PotionInventory.instance.EndViewing();
        }
    }
}
