/*
 * End-of-run rewards screen. Start can first pad the run data with test values. It then computes
 * the experience total, which also fills every reward row's labels and expRewards, hands that
 * total to the level panel, marks the rewards as granted and saves. After hiding every item slot
 * and reward row, it starts ShowItemSlotsCR, which reveals the nonzero rows one at a time with a
 * running total and then shows the item rewards. The continue button opens the ascension popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardsPanel : UIPanel
{
    public TMP_Text titleText;
    public TMP_Text expText;
    public TMP_Text difficultyMultText;
    public LevelPanel levelPanel;
    public Button worldMapBtn;
    public Button continueBtn;

    [Header("Panels")]
    public Transform itemPanel;
    public ItemSlot[] itemSlots;
    public Transform expPanel;

    /// <summary>
    /// Per-row amounts in the same order as expPanel's children. CalculateExpToGain fills it and
    /// ShowItemSlotsCR reads it, so the calculation must run first.
    /// </summary>
    int[] expRewards;
    public bool addTestRewards;
    int CalculateExpToGain()
    {
        // Only displayed; the total below is never multiplied by it.
        float difficultyMult = 1f;
        difficultyMultText.text = "x" + difficultyMult.ToString("F1");
        expRewards = new int[expPanel.childCount];
        int expToGain = 0;
        int i = 0;
        // Child order fixes each row's meaning: 0 bridges, 1 islands, 2 saved characters, 3
        // milestones, 4 a fixed -10. Any further children keep an amount of 0, and every child
        // needs two text children.
        foreach (Transform t in expPanel)
        {
            switch(i)
            {
                case 0:
                    t.GetChild(0).GetComponent<TMP_Text>().text = string.Format("{0} Bridges", Game.current.distance);
                    // Distance is rounded to the nearest whole number of exp.
                    expRewards[i] = Mathf.RoundToInt(Game.current.distance);
                    break;
                case 1:
                    t.GetChild(0).GetComponent<TMP_Text>().text = string.Format("{0} Islands liberated", Game.current.islandsLiberated);
                    // Each island is worth 100, so 3 islands give 300.
                    expRewards[i] = Game.current.islandsLiberated * 100;
                    break;
                case 2:
                    t.GetChild(0).GetComponent<TMP_Text>().text = string.Format("{0} Animals saved", Game.current.characterSaveDatas.Length);
                    expRewards[i] = Game.current.characterSaveDatas.Length;
                    break;
                case 3:
                    t.GetChild(0).GetComponent<TMP_Text>().text = "0 Milestones";
                    expRewards[i] = 0;
                    break;
                case 4:
                    t.GetChild(0).GetComponent<TMP_Text>().text = "Comitted arson";
                    expRewards[i] = -10;
                    break;
            }
            t.transform.GetChild(1).GetComponent<TMP_Text>().text = expRewards[i].ToString();
            i++;
        }
        int sum = 0;
        // All rows are summed, including negative ones. For example, 12 bridges, 3 islands, 15
        // characters, 0 and -10 give 12 + 300 + 15 + 0 - 10 = 317.
        for(int  j  = 0;j< expRewards.Length;j++) { sum += expRewards[j]; }
        return sum;
    }


    private void Start()
    {
        if(addTestRewards)
        {
            Game.current.islandsLiberated = 3;
            // Appends 15 blank character saves one at a time. They count toward the exp and are
            // written by the save below.
            for (int i = 0; i < 15;i++)
                Game.current.characterSaveDatas = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(Game.current.characterSaveDatas, new CharacterSaveData()));
        }
        int expAmount = CalculateExpToGain();
        titleText.text = string.Format("{0} BRIDGES BUILT!", Game.current.distance);
        // Starts at zero; the coroutine rewrites it as each row appears.
        expText.text = "0 EXP";
        levelPanel.GainExp(expAmount);


        // The flag and save happen right after granting, before the reveal animation begins.
        Game.current.hasSeenAndGainedRewardScreenRewards = true;
        SaveLoad.Save();

        worldMapBtn.onClick.AddListener(ClickedWorldMap);
        continueBtn.onClick.AddListener(ClickedContinue);
        // Inactive slots are included so that every slot is collected and hidden.
        itemSlots = itemPanel.GetComponentsInChildren<ItemSlot>(true);
        foreach (ItemSlot slot in itemSlots)
        {
            slot.gameObject.SetActive(false);
        }
        for(int i = 0; i< expPanel.childCount;i++)
        {
            expPanel.GetChild(i).gameObject.SetActive(false);
        }

        StartCoroutine(ShowItemSlotsCR());
    }

    IEnumerator ShowItemSlotsCR()
    {
        int gainedExpDisplayed = 0;
        for (int i = 0; i < expPanel.childCount; i++)
        {
            // Rows worth zero stay hidden and add no delay; each shown row waits 0.2 s before
            // appearing.
            if (expRewards[i] != 0)
            {
                yield return new WaitForSeconds(0.2f);
                expPanel.GetChild(i).gameObject.SetActive(true); // turn on a gained exp icon
                gainedExpDisplayed += expRewards[i];
                expText.text = "EXP: " + gainedExpDisplayed.ToString();
            }
        }
        // Waits out the level panel's level-up animation, plus half a second, before items appear.
        yield return new WaitForSeconds(0.5f + levelPanel.levelUpAnimationDuration);

        // A single fixed reward. itemSlots needs at least as many entries as this array.
        CostData[] itemsToGive = new CostData[]
        {
            new CostData(ItemType.Wood, 5, 100),
        };
        for (int i = 0; i < itemsToGive.Length; i++)
        {
            itemSlots[i].Initialize(itemsToGive[i]);
            itemSlots[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    void ClickedWorldMap()
    {
        ResetGame();
    }

    void ClickedContinue()
    {
        PopupBox.instance.OpenPopup(
            Localization.Key.POPUP_ASCENSION,
            null, null, null, BtnOptions.PullDefaultValuesSheetTable);
    }

    void ResetGame()
    {
    }
}
