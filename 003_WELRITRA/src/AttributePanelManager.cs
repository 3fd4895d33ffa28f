/*
 * Coordinates the attribute upgrade panels: keyboard shortcuts buy one attribute per frame, a
 * coroutine every 0.2 seconds refreshes enhance buttons and spends gold on auto-levelled
 * attributes, and the Equipless challenge hides the buying controls. The panels are driven from
 * here rather than by their own Unity callbacks: ManualStart runs once in Start before the loop
 * begins, and ManualUpdate runs each frame from Update. The attributePanels array is shared by
 * every method, and the shortcut code reads it by fixed index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttributePanelManager : MonoBehaviour
{
    /// <summary>
    /// Filled by Reset and rechecked in Awake; Update expects at least six entries, in the order of
    /// the strKey, staKey, vitKey, agiKey, intKey and lukKey shortcuts.
    /// </summary>
    public AttributePanel[] attributePanels;
    public ToggleAllAttributeAuto toggleAllAttributeAutoBtn;

    public System.Action onBuyAttribute;

    private void Reset()
    {
        // The true argument includes inactive children, so hidden panels are still collected.
        attributePanels = GetComponentsInChildren<AttributePanel>(true);
    }

    private void Awake()
    {
        // Compares against the direct child count, so the check assumes each direct child holds
        // exactly one AttributePanel.
        if (attributePanels.Length != transform.childCount)
        {
            Debug.LogError("Length not matching! Press reset! (Did you duplicate new AttributePanel.prefab without refreshing the array?");

            attributePanels = GetComponentsInChildren<AttributePanel>(true);//auto load at runtime to be safe
        }
    }

    public void OnEquiplessChallengeStartOrEnd()
    {
        // Controls are shown only while the Equipless challenge is not running; the same call
        // serves both start and end because it reads the current state.
        bool isActive = !Game.current.IsDoingChallenge(ChallengeId.Equipless);

        foreach (var attributePanel in attributePanels)
        {
            attributePanel.buyBtn.gameObject.SetActive(isActive);
            attributePanel.buyBtnShortcutKey.gameObject.SetActive(isActive);
            attributePanel.autoLvBtn.gameObject.SetActive(isActive);
        }

        toggleAllAttributeAutoBtn.gameObject.SetActive(isActive);
        Toolbox.instance.uiManager.setBuyQuantityButton.gameObject.SetActive(isActive);

        var potionUI = UIManager.instance.potionUIContainer.popup;
        // The popup may not exist, so it is refreshed only when present.
        if (potionUI != null)
        {
            potionUI.UpdateUI();
        }
    }

    /// <summary>
    /// After the one-time setup the loop never exits; it repeats the slow update and auto-buy every
    /// 0.2 seconds, a lower rate than Update.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        foreach (var attributePanel in attributePanels)
        {
            attributePanel.ManualStart();
        }

        // Sets the buy controls to match the current challenge state before the loop starts.
        OnEquiplessChallengeStartOrEnd();

        while (true)
        {
            foreach (var attributePanel in attributePanels)
            {
                attributePanel.enhanceButton.ManualSlowUpdate();
            }

            AutoBuyCheapest();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void Update()
    {
        // Keeps typed text and Ctrl or Shift combinations from triggering purchases; the else-if
        // chain buys at most one attribute per frame even if several keys go down together.
        if (!Singleton<InputFieldManager>.instance.isTypingInInputField && !Game.isHoldingCtrl && !Game.isHoldingShift)
        {
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.strKey) && !attributePanels[0].isLockedOrBlocked)
            {
                attributePanels[0].ClickedBuy();
            }
            else if (Input.GetKeyDown(SaveLoad.shortcutKeys.staKey) && !attributePanels[1].isLockedOrBlocked)
            {
                attributePanels[1].ClickedBuy();
            }
            else if (Input.GetKeyDown(SaveLoad.shortcutKeys.vitKey) && !attributePanels[2].isLockedOrBlocked)
            {
                attributePanels[2].ClickedBuy();
            }
            else if (Input.GetKeyDown(SaveLoad.shortcutKeys.agiKey) && !attributePanels[3].isLockedOrBlocked)
            {
                attributePanels[3].ClickedBuy();
            }
            else if (Input.GetKeyDown(SaveLoad.shortcutKeys.intKey) && !attributePanels[4].isLockedOrBlocked)
            {
                attributePanels[4].ClickedBuy();
            }
            else if (Input.GetKeyDown(SaveLoad.shortcutKeys.lukKey) && !attributePanels[5].isLockedOrBlocked)
            {
                attributePanels[5].ClickedBuy();
            }
        }

        // Runs every frame whether or not a shortcut was handled.
        foreach (var attributePanel in attributePanels)
        {
            attributePanel.ManualUpdate();
        }
    }

    /// <summary>
    /// Linear search returning the first panel whose type matches; logs an error and returns null
    /// when none does, so callers must handle null.
    /// </summary>
    public AttributePanel GetPanel( AttributeType attributeType)
    {
        foreach (var panel in attributePanels)
        {
            if (panel.attributeType == attributeType)
            {
                return panel;
            }
        }

        Debug.LogError("Unable to find AttributePanel[" + attributeType + "]");

        return null;
    }

    /// <summary>
    /// activeSelf checks only the button's own flag, not whether its parents are active.
    /// </summary>
    public void AutoBuyEnhancements()
    {
        foreach (var attributePanel in attributePanels)
        {
            if (attributePanel.enhanceButton.gameObject.activeSelf)
            {
                attributePanel.enhanceButton.ClickedBtn(true);
            }
        }
    }

    /// <summary>
    /// Greedy auto-buy: repeatedly buys one level of whichever auto-levelled, unlocked, unblocked,
    /// non-maxed attribute is currently cheapest and affordable, until nothing is affordable or no
    /// candidate remains. Example: with 100 gold and single-level costs of 30, 50 and 80, it buys
    /// the 30, leaving 70, then compares again using the costs after that purchase.
    /// </summary>
    public void AutoBuyCheapest()
    {
        List<AttributePanel> autoPanels = new List<AttributePanel>();
        for (int i = 0; i < attributePanels.Length; i++)
        {
            var panel = attributePanels[i];
            if (panel != null && !panel.isMaxed && panel.isAutoLevel && !panel.isLocked && !panel.isBlocked)
            {
                autoPanels.Add(panel);
            }
        }

        if (autoPanels.Count == 0)
        {
            return;
        }

        while (true)
        {
            AttributePanel cheapestPanel = null;
            double lowestCost = double.MaxValue;
            // Iterates backwards so RemoveAt does not skip the next entry; panels that became
            // maxed, locked or blocked since the last purchase drop out here.
            for (int i = autoPanels.Count - 1; i >= 0; i--)
            {
                var panel = autoPanels[i];
                if (panel == null || panel.isMaxed || panel.isLocked || panel.isBlocked)
                {
                    autoPanels.RemoveAt(i);
                    continue;
                }

                // cost is read with amountToBuy set to 1 and the player's chosen quantity restored
                // straight after, so the comparison is between prices at a quantity of one.
                int temp = panel.amountToBuy;
                panel.amountToBuy = 1;
                double cost = panel.cost;
                panel.amountToBuy = temp;

                if (Game.current.gold >= cost && cost < lowestCost)
                {
                    cheapestPanel = panel;
                    lowestCost = cost;
                }
            }

            // Nothing is affordable, which is the normal exit.
            if (cheapestPanel == null)
            {
                break;
            }

            // The purchase also uses a quantity of one, then the chosen quantity is restored.
            int t = cheapestPanel.amountToBuy;
            cheapestPanel.amountToBuy = 1;
            int levelBefore = cheapestPanel.level;
            var goldBefore = Game.current.gold;
            cheapestPanel.ClickedBuy();
            cheapestPanel.amountToBuy = t;
            // Neither level nor gold changed, so ClickedBuy declined; dropping the panel stops the
            // while loop from choosing it forever.
            if (cheapestPanel.level == levelBefore && Game.current.gold == goldBefore)
            {
                autoPanels.Remove(cheapestPanel);

                if (autoPanels.Count == 0)
                {
                    return;
                }
                else
                {
                    continue;
                }
            }

            // Locked and blocked panels are rechecked at the top of the next pass; only maxed ones
            // are pruned here.
            for (int i = autoPanels.Count - 1; i >= 0; i--)
            {
                if (autoPanels[i] == null || autoPanels[i].isMaxed)
                {
                    autoPanels.RemoveAt(i);
                }
            }

            if (autoPanels.Count == 0)
            {
                break;
            }
        }
    }
}
