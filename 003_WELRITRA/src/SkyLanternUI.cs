/*
 * Drives the sky lantern panel: a progress bar of released lanterns, a row of reward buttons and a
 * claim button. Initialize runs once, guarded by isInitialized. It wires every LanternRewardButton
 * with its array position, subscribes UpdateUI to Toolbox.onReleasedLantern and selects the first
 * reward. UpdateUI refreshes the bar, the counts and the button markers, then reselects the
 * current reward so the claim button state stays current. Claiming validates order and locks,
 * gives the reward's items and records the claim in Game.current. It may also open the new-recipe
 * popup, which fills a RecipeTooltip.
 */
using UnityEngine;
using NaughtyAttributes;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Localization;

public class SkyLanternUI : UIPanel
{
    public TMP_Text releaseLanternsText;
    public TMP_Text gottenAllRewardsText;
    public Image barImage;
    public TMP_Text lanternsReleasedAmountText;
    public TMP_Text objectiveText;
    public TMP_Text rewardText;

    [FormerlySerializedAs("getRewardBtn")] 
    public Button claimRewardBtn;
    public Button closeBtn;
    public GameObject claimRewardBtnGlow;
    public Transform numberTextGroup;

    /// <summary>
    /// Filled from rewardBtnGroup's children in hierarchy order; that array position is what the
    /// click listeners pass to ClickedRewardBtn.
    /// </summary>
    LanternRewardButton[] lanternRewardBtns;
    public Transform rewardBtnGroup;

    public RectTransform selectionGlow;

    LanternRewardButton selectedLanternRewardBtn;

    bool isInitialized;


    private void Start()
    {
        // Unity calls OnEnable before Start, so when the object starts enabled Initialize has
        // usually already run by this point.
        if (!isInitialized)
        {
            Initialize();
        }
    }

    void Initialize()
    {
        if (isInitialized)
            return;
        
        lanternRewardBtns = rewardBtnGroup.GetComponentsInChildren<LanternRewardButton>();
        int i = 0;

        foreach (var lrb in lanternRewardBtns)
        {

            // A fresh copy is taken on each pass so every lambda captures its own position rather
            // than the shared counter i.
            int index = i;
            lrb.button.onClick.AddListener(() =>
            {
                ClickedRewardBtn(index);
            });

            lrb.Initialize();

            i++;
        }

        claimRewardBtn.onClick.AddListener(ClickedClaimRewardBtn);
        closeBtn.onClick.AddListener(Close);

        // Register updater to the event that is triggered when a lantern is released.
        // This means that everytime we release a lantern it updates our fill amount
        if (Toolbox.instance)
        {
            // Subscribed only when Toolbox exists; otherwise the panel refreshes only when it is
            // enabled.
            Toolbox.instance.onReleasedLantern += UpdateUI;
        }

        // Selecting a reward first makes selectedLanternRewardBtn non-null before UpdateUI and the
        // claim logic read it.
        ClickedRewardBtn(0);
        UpdateUI();

        isInitialized = true;
    }

    private void OnEnable()
    {
        if (!isInitialized)
        {
            Initialize();
        }
        else
        {
            UpdateUI();
        }
        // Opening this panel always closes the inventory.
        Inventory.instance.Close();
    }

    void UpdateUI()
    {
        // Each reward button counts as five lanterns; for example, 8 buttons give 40, and 12
        // released lanterns give fill 0.3 and the text "12 / 40".
        int totalLanterns = lanternRewardBtns.Length * 5;
        barImage.fillAmount = (float)Game.current.lanternsReleased / totalLanterns;
        lanternsReleasedAmountText.text = string.Format("{0} / ", Game.current.lanternsReleased) + totalLanterns.ToString();
        // Exactly one of these two texts is visible at any time.
        releaseLanternsText.gameObject.SetActive(Game.current.lanternsReleased < totalLanterns);
        gottenAllRewardsText.gameObject.SetActive(Game.current.lanternsReleased >= totalLanterns);

        foreach (var lantern in lanternRewardBtns)
        {
            lantern.UpdateTickAndExclamationMarkVisibility();
        }

        if (selectedLanternRewardBtn != null)
        {
            // Reselecting refreshes the texts and the claim button, whose enabled state depends on
            // the release count.
            ClickedRewardBtn(selectedLanternRewardBtn.index);
        }
    }

    void ClickedRewardBtn(int index)
    {
        selectedLanternRewardBtn = lanternRewardBtns[index];

        objectiveText.text = lanternRewardBtns[index].popupScript.title;
        rewardText.text = lanternRewardBtns[index].popupScript.body;

        // The glow moves under the selected button as its first sibling so it draws behind the
        // button's content; resetting the local values centres it there.
        selectionGlow.transform.SetParent(lanternRewardBtns[index].transform);
        selectionGlow.transform.SetAsFirstSibling();
        selectionGlow.localPosition = Vector3.zero;
        selectionGlow.localScale = Vector3.one;

        UpdateRewardBtnInteractableState();
    }

    void UpdateRewardBtnInteractableState()
    {
        // Claimable only when this reward is unclaimed and the released count has reached
        // lanternsRequired.
        claimRewardBtn.interactable = !Game.current.skylanternRewardsClaimed[selectedLanternRewardBtn.index] && !(Game.current.lanternsReleased < selectedLanternRewardBtn.lanternsRequired);

        claimRewardBtn.image.sprite = claimRewardBtn.interactable ? SpriteCache.instance.button_green : SpriteCache.instance.button_grey;
        claimRewardBtnGlow.SetActive(claimRewardBtn.interactable);
    }

    

    void ClickedClaimRewardBtn()
    {
        int index = selectedLanternRewardBtn.index;

        // The last reward needs every earlier reward claimed; if they are, the claim is recorded
        // only when the dialog's first button is clicked, and the panel closes.
        if (index == lanternRewardBtns.Length - 1)
        {
            for (int i = 0; i < lanternRewardBtns.Length - 1; i++)
            {
                if (!Game.current.skylanternRewardsClaimed[i])
                {
                    Dialog.instance.Display(175);
                    return;
                }
            }
            Dialog.instance.Display(170);
            Dialog.instance.btn1.onClick.AddListener(SetRewardClaimedToTrue);
            Close();
            return;
        }
        // When the game data sets lockFinalMooncakeUpdateContent, rewards at index 5 and above are
        // blocked with a dialog.
        if (Main.instance.gameData.lockFinalMooncakeUpdateContent && index >= 5)
        {
            Dialog.instance.Display(180);
            return;
        }

        // Give the items (if any)
        if (lanternRewardBtns[index].itemReward != ItemType.NoItem && lanternRewardBtns[index].rewardQuantity > 0)
        {
            Inventory.instance.AddItem(lanternRewardBtns[index].itemReward, lanternRewardBtns[index].rewardQuantity);
        }

        // Set this boolean to true so it claimed after leaving the UI and coming back
        SetRewardClaimedToTrue();

        // Update the button vibility of the button we claimed
        UpdateRewardBtnInteractableState();

        // Update the tick or exclamation mark of the button we claimed
        selectedLanternRewardBtn.UpdateTickAndExclamationMarkVisibility();

        MoonBunnyIsland.instance.UpdateGiftVisibility();

        if (selectedLanternRewardBtn.unlocksSkyLanternRecipe)
        {
            OpenNewRecipeUnlockedPopup(ItemType.Sky_Lantern);
        }
        else if (selectedLanternRewardBtn.unlocksMooncakeRecipe)
        {
            OpenNewRecipeUnlockedPopup(ItemType.Mooncake);
        }

        // Update the recipes that need to be updated when mooncake or skylantern gets unlocked
        if (index == 4 || index == 6)
        {
            Toolbox.instance.buildingManager.UpdateAllBuildingRecipes();
        }
    }

    void SetRewardClaimedToTrue()
    {
        // The total is incremented on every call, independent of whether this flag was already
        // true.
        Game.current.totalLanternRewardsClaimed++;
        Game.current.skylanternRewardsClaimed[selectedLanternRewardBtn.index] = true;
    }

    [Header("New Recipe Popup")]
    public GameObject newRecipeUnlockedPopup;
    public TMP_Text newRecipeBodyText;
    public RecipeTooltip recipeTooltip;
    public LocalizedString mooncakeRecipeUnlockedMsg;
    public LocalizedString skylanternRecipeUnlockedMsg;
    public void OpenNewRecipeUnlockedPopup(ItemType itemUnlocked)
    {
        newRecipeUnlockedPopup.SetActive(true);
        // SetRecipe initializes the tooltip itself, so this works even if the tooltip object has
        // not run Awake.
        recipeTooltip.SetRecipe(new Recipe(itemUnlocked));
        // Any other item type leaves the body text unchanged.
        if (itemUnlocked == ItemType.Mooncake)
        {
            newRecipeBodyText.text = mooncakeRecipeUnlockedMsg.GetLocalizedString();
        }
        else if (itemUnlocked == ItemType.Sky_Lantern)
        {
            newRecipeBodyText.text = skylanternRecipeUnlockedMsg.GetLocalizedString();
        }
    }

    #region Debug functions
    /// <summary>
    /// Editor button that labels the number texts 0, 5, 10, and so on, matching the five-per-button
    /// step used in UpdateUI.
    /// </summary>
    [Button]
    void NumberTexts()
    {
        int i = 0;
        foreach (var text in numberTextGroup.GetComponentsInChildren<TMP_Text>())
        {
            text.text = (i * 5).ToString();
            i++;
        }
    }

    /// <summary>
    /// Editor button that changes only the counter and this panel; onReleasedLantern is not raised,
    /// so other listeners do not see the change.
    /// </summary>
    [Button]
    public void DebugReleaseLantern()
    {
        Game.current.lanternsReleased++;
        UpdateUI();
    }
    #endregion
}
