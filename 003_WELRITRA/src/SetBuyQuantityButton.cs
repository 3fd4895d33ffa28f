/*
 * Cycles a shared buy-amount setting through 1, 10, 25, 50 and Max, storing the index in the save,
 * and pushes the chosen amount into every AttributePanel that shares a parent with the first
 * assigned one. Left click moves forward and right click moves back, both wrapping around.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.EventSystems;


public class SetBuyQuantityButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// -1 stands for "as many as can be afforded".
    /// </summary>
    int[] buyQuantities = { 1, 10, 25, 50, -1 };
    public AttributePanel[] attributePanels;
    public TMP_Text text;
    private int currentOptionIndex => Game.current.buyAmountIndex;
    public PopupScript popupScript;

    void Start()
    {
        // Replaces the inspector list with all sibling panels, including inactive ones, so at
        // least one element must be assigned.
        attributePanels = attributePanels[0].transform.parent.GetComponentsInChildren<AttributePanel>(true);
        UpdateAmountToBuy();
        popupScript.body = String.Format(LoadMessageStrings.GetKey("Shortcut: {0} / {1} or {2} / {3} to change buy amount"), "<color=yellow>'<'</color>", "<color=yellow>'>'</color>", "<sprite name=MouseLeftClick0>", "<sprite name=MouseRightClick0>");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            PreviousOption();
            return;
        }
        else if (eventData.button == PointerEventData.InputButton.Left)
        {
            NextOption();
            return;
        }
    }

    public void NextOption()
    {
        Game.current.buyAmountIndex = ((currentOptionIndex + 1) % buyQuantities.Length);
        UpdateAmountToBuy();
    }

    public void PreviousOption()
    {
        // Adding Length before the modulo keeps the index non-negative, so from 0 it wraps to 4
        // (Max).
        Game.current.buyAmountIndex = ((currentOptionIndex - 1 + buyQuantities.Length) % buyQuantities.Length);
        UpdateAmountToBuy();
    }

    private void UpdateAmountToBuy()
    {
        foreach (AttributePanel a in attributePanels)
        {
            if (buyQuantities[currentOptionIndex] == -1)
            {
                // The Max amount is computed only here, so it is refreshed only on Start or when
                // the option changes.
                a.amountToBuy = a.CalculateMaxAffordable();
            }
            else
            {
                a.amountToBuy = buyQuantities[currentOptionIndex];
            }
        }
        text.text = buyQuantities[currentOptionIndex] == -1 ? LoadGeneralStrings.GetKey("Max") : "x" + buyQuantities[currentOptionIndex];
    }

    public bool isBuyMaxAffordable => buyQuantities[currentOptionIndex] == -1;
}
