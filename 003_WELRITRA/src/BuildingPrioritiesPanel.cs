/*
 * Lets the player reorder building priorities through a column of buttons. It keeps
 * BuildingPriorities.priorityList, the saved array and the job manager in step. On Start it lays
 * the buttons out in priority order, writes the lock message and subscribes to research completion
 * to update the lock panel and button visibility. A player reorder ends in PlayerJustChangedOrder,
 * which rebuilds the list from the buttons' hierarchy order. ResetToDefault clears the saved order
 * and rebuilds everything from the defaults.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class BuildingPrioritiesPanel : MonoBehaviour
{
    private BuildingPriorities buildingPriorities;
    public Transform btnGroup;
    public PriorityButton[] priorityButtons;
    public Button resetToDefaultBtn;

    public GameObject lockedPanel;
    public LocalizedString researchXToUnlock;
    ResearchType researchRequired = ResearchType.Advanced_Priority_UI;

    void Start()
    {
        buildingPriorities = Toolbox.instance.buildingPriorities;
        UpdateButtonOrderVisuallyInUI();
        resetToDefaultBtn.onClick.AddListener(() => ResetToDefault());

        // The research enum is formatted into the localized message as its {0} argument.
        lockedPanel.GetComponentInChildren<TMP_Text>().text = string.Format(researchXToUnlock.GetLocalizedString(), researchRequired);
        UpdateLockPanelActiveSelf();

        UpdateButtonsVisibility();
        Toolbox.instance.researchManager.onResearchComplete += UpdateLockPanelActiveSelf;
        Toolbox.instance.researchManager.onResearchComplete += UpdateButtonsVisibility;
    }

    void UpdateButtonOrderVisuallyInUI()
    {
        // First hides every button, then assigns the list's types to buttons in order, then
        // reorders siblings to match the list.
        priorityButtons = btnGroup.GetComponentsInChildren<PriorityButton>(true);
        foreach (PriorityButton b in priorityButtons)
        {
            b.gameObject.SetActive(false);
        }
        int i = 0;
        foreach (BuildingType type in buildingPriorities.priorityList)
        {
            if (i < priorityButtons.Length)
            {
                priorityButtons[i].Initialize(BuildingManager.instance.GetBuildingData(type));
                priorityButtons[i].gameObject.SetActive(true);
            }
            else
                Debug.LogError("Not enough priorityButtons");
            i++;
        }

        //If there is no data it means that it was never initialized so we need to get rid of these:
        for (int j = priorityButtons.Length - 1; j >= 0; j--)
        {
            if (priorityButtons[j].data == null)
                priorityButtons[j].gameObject.SetActive(false);
        }

        //Re-orders them.
        priorityButtons = btnGroup.GetComponentsInChildren<PriorityButton>();
        //Reverse for loop because when we set the sibling to the first one it is pushed back
        for (int i2 = buildingPriorities.priorityList.Count - 1; i2 >= 0; i2--)
        {
            foreach (PriorityButton b in priorityButtons)
            {
                if (b.gameObject.activeSelf && b.data.buildingType == buildingPriorities.priorityList[i2])
                {
                    b.transform.SetAsFirstSibling();
                }
            }

        }
    }

    void UpdateButtonsVisibility()
    {
        if(lockedPanel.activeSelf && Toolbox.instance.researchManager.CheckIfHasResearched(researchRequired))
            lockedPanel.SetActive(false);

        foreach (PriorityButton button in priorityButtons)
        {
            // Buttons without data are left hidden, and the others show only while their building
            // is unlocked.
            if (button.data != null)
            {
                bool locked = Toolbox.instance.researchManager.CheckIfBuildingLocked(button.data.buildingType);
                button.gameObject.SetActive(!locked);
            }

        }
    }

    #region Player changes order

    void ResetToDefault()
    {
        // An empty saved array makes LoadPrioritiesInStart take its default branch. The list must
        // be rebuilt before the buttons are laid out from it.
        Game.current.hasCustomizedBuildingPriorities = false;
        Game.current.buildingPriorities = new int[0];
        buildingPriorities.LoadPrioritiesInStart();//instead of reloading the game, just call this function again.
        UpdateButtonOrderVisuallyInUI();
        UpdateButtonsVisibility();
        Toolbox.instance.jobManager.RecalculateBuildingPriorityList();
    }

    public void PlayerJustChangedOrder()
    {
        Game.current.hasCustomizedBuildingPriorities = true;
        UpdateList();
    }
    void UpdateList()
    {
        // Includes inactive buttons, so hidden, locked buildings keep their place in the rebuilt
        // list.
        priorityButtons = btnGroup.GetComponentsInChildren<PriorityButton>(true);
        buildingPriorities.priorityList = new List<BuildingType>();
        foreach (PriorityButton btn in priorityButtons)
        {
            if (btn.data != null)//data is null if it isn't initialized yet eg. on first launch
                buildingPriorities.priorityList.Add(btn.data.buildingType);
        }

        //If the player has customized their building order then we update the save variable Game.current.buildingPriorities
        if (Game.current.hasCustomizedBuildingPriorities)
        {
            // The saved array is only overwritten once the player has customized the order.
            Game.current.buildingPriorities = new int[buildingPriorities.priorityList.Count];
            for (int i = 0; i < buildingPriorities.priorityList.Count; i++)
            {
                Game.current.buildingPriorities[i] = (int)buildingPriorities.priorityList[i];
            }
        }

        Toolbox.instance.jobManager.RecalculateBuildingPriorityList();
    }

    #endregion

    void UpdateLockPanelActiveSelf()
    {
        // The panel stays up until the required research is complete.
        lockedPanel.SetActive(!Toolbox.instance.researchManager.CheckIfHasResearched(researchRequired));
    }
}
