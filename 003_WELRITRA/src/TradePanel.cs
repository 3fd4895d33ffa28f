/*
 * Runs the trading screen between the player and one trader. OpenPanel binds the trader and
 * computes a tax percentage from the save's base tax and friendship. It then fills a pool of buy
 * rows from the trader's inventory, priced with that tax, and fills sell rows from the player's
 * Inventory.instance. Rows call back into RecalculateValueTexts, which totals both sides and gates
 * the trade button. ClickedTradeButton shows a confirmation popup and computes the friendship
 * gain, which ActuallyTrade then uses to move items both ways, pick a reaction dialog, and close,
 * reopen or dismiss. Dismissal goes out through MultiplayerEvents, and the local cleanup happens
 * in OnDismissedTraderBoat.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using CrazyGames;
using NaughtyAttributes;
using TMPro;

public class TradePanel : MonoBehaviour
{
    [Header("Game Design")]
    [Tooltip("80~130 means base tax is 80%~130%")]
    public Vector2Int minMaxTax = new Vector2Int(80, 130);
    /// <summary>
    /// Maximum percentage points of tax that friendship can remove. RecalculateTax scales it
    /// linearly, so friendship 40 with a value of 50 removes RoundToInt(0.4 * 50) = 20 points, and
    /// it is clamped to this value when friendship is above 100.
    /// </summary>
    [Tooltip ("50 means tax can be reduced by 50% when friendship is maxed")]
    public int friendshipTaxReduction = 50;
    /// <summary>
    /// After a trade that earns no friendship, true reopens the panel instead of dismissing. After
    /// a trade that earns friendship, true only skips the deferred dismissal.
    /// </summary>
    [Tooltip ("If true, after doing a trade u can still continue doing trades")]
    public bool allowMultipleTrades = false;
    /// <summary>
    /// Divisor for the surplus value in ClickedTradeButton, using integer division: a surplus of 12
    /// at 5 gives 2, and the remainder is dropped. It must be nonzero, or the division throws.
    /// </summary>
    [Tooltip ("Every x extra value given to trader, +1 friendship (e.g. at 5, means u get 1 friendship every 5 free value donated")]
    public int pointsPerFriendship = 5;
    /// <summary>
    /// When true, the stored friendship is clamped to 100 after each gain. When false, the stored
    /// value can grow past 100, while the tax reduction is still clamped in RecalculateTax.
    /// </summary>
    [Tooltip ("Friendship hard cap. Friendship will always not take effect after 100%, but we can allow the displayed value to go beyond 100%  if this is false.")]
    public bool hardCapFriendshipAt100 = false;

    [Header("Objects")]
    public TextMeshProUGUI traderNameText;
    public TextMeshProUGUI usernameText;
    public TextMeshProUGUI buyValueText;
    public TextMeshProUGUI sellValueText;
    public TextMeshProUGUI friendshipText;
    public TextMeshProUGUI taxText;
    public Transform buyPanel;
    public Transform sellPanel;
    public Button tradeButton;

    [Header("Trade Row UI")]
    public GameObject tradeRowPrefab;
    public Transform buyPanelScrollRectContent;
    public Transform sellPanelScrollRectContent;

    /// <summary>
    /// The trader's inventory, distinct from the player's Inventory.instance. Buy rows read from it
    /// and sold items go into it. It is only valid once OpenPanel has set the trader.
    /// </summary>
    public Inventory inventory => trader.inventory;

    [Header("Trader")]
    private Trader trader;
    private string traderName;

    /// <summary>
    /// Both sort methods assign all four flags, leaving at most one of them true.
    /// UpdateSellPanelUI's if-chain then picks a single ordering, and keeps the inventory order
    /// when all four are false.
    /// </summary>
    private bool isSortSellPanelByHighestFirst = false;
    private bool isSortSellPanelByLowestFirst = false;
    
    private bool isSortSellPanelByHighestQuantity = false;
    private bool isSortSellPanelByLowestQuantity = false;

    [Header("Read Only")]
    private int buyValue = 0;
    [Header("Read Only")]
    private int sellValue = 0;
    [Header("Read Only")]
    private int tax = 0;
    [Header("Read Only")]
    private int baseTax = 0;
    /// <summary>
    /// Includes the Witch altar bonus, so it can differ from the value stored in traderFriendships.
    /// </summary>
    public int friendship = 0;
    private int taxReducedByFriendship;
    /// <summary>
    /// Computed in ClickedTradeButton, then consumed by ActuallyTrade when the player confirms.
    /// </summary>
    private int friendshipToGain;
    /// <summary>
    /// Set in ActuallyTrade either to a colored "+N Friendship" suffix or to an empty string when
    /// nothing was gained.
    /// </summary>
    public string friendshipGainedStringTmp;

    public delegate void OnTradeCompleted();
    /// <summary>
    /// Invoked at the end of every ActuallyTrade call that passes the item ownership check.
    /// </summary>
    public OnTradeCompleted onTradeCompleted;

    /// <summary>
    /// Creates 40 buy rows once. OpenPanel walks only these rows, so trader inventory entries past
    /// index 39 are never shown. Initialize's second argument marks the rows as the buy side.
    /// </summary>
    void Awake(){
        Toolbox.SetChildCount(buyPanelScrollRectContent, 40, tradeRowPrefab);
        buyTradeRows = buyPanelScrollRectContent.GetComponentsInChildren<TradeRow>(true);
        foreach (TradeRow c in buyTradeRows){
            c.Initialize(this, true);
        }
    }

    /// <summary>
    /// These start as empty arrays rather than null, so loops over them do nothing instead of
    /// throwing before they are filled.
    /// </summary>
    private TradeRow[] buyTradeRows = new TradeRow[0];
    private TradeRow[] sellTradeRows = new TradeRow[0];

    public string GetTraderName()
    {
        return trader.traderData.traderName;
    }

    public bool isOpen => gameObject.activeSelf;

    /// <summary>
    /// Does nothing when no trader boat is present.
    /// </summary>
    public void OpenPanelWithCurrentTraderBoat(){
        if (Toolbox.instance.boatManager.traderBoat != null)
        {
            OpenPanel(Toolbox.instance.boatManager.traderBoat.trader);
        }
    }

    /// <summary>
    /// The order of steps matters. The trader is assigned before RecalculateTax, which reads its
    /// type. Tax is computed before the buy rows are loaded, because their price multiplier uses
    /// it. Totals are recalculated only after both panels are filled. timesMetTrader increments on
    /// every call, including the reopen after a trade.
    /// </summary>
    public void OpenPanel(Trader trader)
    {
        gameObject.SetActive(true);
        Game.current.timesMetTrader[(int)trader.traderData.traderType]++;
        this.trader = trader;

        traderNameText.text = trader.traderData.traderName;
        // In offline mode the save file name is shown; otherwise the local network nickname is
        // shown.
        if (Photon.Pun.PhotonNetwork.OfflineMode)
        {
            usernameText.text = Game.current.savefileName;
        }
        else
        {
            usernameText.text = Photon.Pun.PhotonNetwork.LocalPlayer.NickName;
        }

        RecalculateTax();

        // x walks the inventory in step with the rows, so rows are not packed. If item 3 has
        // tradeValue 0, row 3 is hidden while row 4 still shows item 4.
        int x = 0;
        // enable only the slots which carry the items player wants to buy
        foreach (TradeRow c in buyTradeRows){
            c.ResetToDefault();
            if (x < inventory.items.Count && inventory.items[x].itemData.tradeValue > 0)
            {
                // The price multiplier is 1 + tax/100; for example, a tax of 30 gives 1.3.
                c.LoadItems(inventory.items[x], 1f + tax / 100f, true);
                c.gameObject.SetActive(true);
            }
            else
            {
                c.gameObject.SetActive(false);
            }
            x++;
        }
        
        UpdateSellPanelUI();


        // recalculate the total buy/sell value
        RecalculateValueTexts();
    }
    
    public void SortSellPanelByValue(){
        if (isSortSellPanelByHighestFirst)
        {
            isSortSellPanelByHighestFirst = false;
            isSortSellPanelByLowestFirst = true;

            isSortSellPanelByHighestQuantity = false;
            isSortSellPanelByLowestQuantity = false;
        }
        else
        {
            isSortSellPanelByHighestFirst = true;
            isSortSellPanelByLowestFirst = false;

            isSortSellPanelByHighestQuantity = false;
            isSortSellPanelByLowestQuantity = false;
        }
        UpdateSellPanelUI();
    }
    
    public void SortSellPanelByItemCount(){
        if (isSortSellPanelByHighestQuantity)
        {
            isSortSellPanelByHighestFirst = false;
            isSortSellPanelByLowestFirst = false;

            isSortSellPanelByHighestQuantity = false;
            isSortSellPanelByLowestQuantity = true;
        }
        else
        {
            isSortSellPanelByHighestFirst = false;
            isSortSellPanelByLowestFirst = false;

            isSortSellPanelByHighestQuantity = true;
            isSortSellPanelByLowestQuantity = false;
        }
        UpdateSellPanelUI();
    }

    /// <summary>
    /// Rebuilds the sell side with one row per player item. It snapshots the chosen amounts by item
    /// type, hides and resets every row, loads the sorted sellable items into the leading rows,
    /// then reapplies the amounts to rows with a matching item type. Re-sorting or reopening
    /// therefore keeps the player's selections.
    /// </summary>
    void UpdateSellPanelUI(){
        // A copy, so sorting reorders this list and not the inventory itself.
        List<Item> playerItems = new List<Item>(Inventory.instance.items);
        // count how much child we need to create and make it so
        Toolbox.SetChildCount(sellPanelScrollRectContent, playerItems.Count, tradeRowPrefab);
        // Rows are re-fetched and initialized as the sell side only when the child count changed;
        // otherwise the existing array is reused.
        if (sellTradeRows.Length != sellPanelScrollRectContent.childCount)
        {
            sellTradeRows = sellPanelScrollRectContent.GetComponentsInChildren<TradeRow>(true);
            foreach (TradeRow c in sellTradeRows){
                c.Initialize(this, false);
            }
        }
        List<Item> itemsWantToSell = new List<Item>();
        try
        {
            for (int i = 0; i < sellTradeRows.Length; i++)
            {
                if (sellTradeRows[i].buyAmt > 0 && sellTradeRows[i].itemData != null)
                {
                    // Amounts are recorded per item type. If two rows hold the same type, both
                    // entries are reapplied below and the last one wins.
                    itemsWantToSell.Add(new Item(sellTradeRows[i].itemData.itemType, sellTradeRows[i].buyAmt));
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
        }


        // unload all the displayed items in buy/sell panel
        foreach (TradeRow tradeRow in sellTradeRows)
        {
            // Rows that receive no item in the loop below stay hidden, so the reapply step skips
            // them.
            tradeRow.gameObject.SetActive(false);
            tradeRow.ResetToDefault();
        }

        // sort the items
        if (isSortSellPanelByHighestFirst)
        {
            playerItems = playerItems.OrderBy(i => i.itemData.tradeValue).ToList();
        }
        else if (isSortSellPanelByLowestFirst)
        {
            playerItems = playerItems.OrderByDescending(i => i.itemData.tradeValue).ToList();
        }
        else if (isSortSellPanelByHighestQuantity)
        {
            playerItems = playerItems.OrderBy(i => i.count).ToList();
        }
        else if (isSortSellPanelByLowestQuantity)
        {
            playerItems = playerItems.OrderByDescending(i => i.count).ToList();
        }

        int x = 0;
        // x counts only the rows actually filled. Items with tradeValue below 1 or with canBeSold
        // false are skipped without using a row, so the filled rows sit at the front.
        for (int i = 0; i < playerItems.Count; i++)
        {
            ItemData itemData = playerItems[i].itemData;

            if (itemData.tradeValue >= 1 && itemData.canBeSold)
            {
                if (sellTradeRows.Length > x)
                {
                    sellTradeRows[x].LoadItems(playerItems[i], 1f, false);

                    x++;  // only add if possessed
                }
                else
                {
                    Debug.LogWarning("Couldnt display " + playerItems[i].itemType + " cuz not enough TradeRow prefab in the scene!");
                }
            }
        }

        // readd the items the player wants to sell in the boat to the buy/sell panel
        try
        {
            for (int i = 0; i < sellTradeRows.Length; i++)
            {
                if (sellTradeRows[i].gameObject.activeSelf && sellTradeRows[i].itemData != null)
                {
                    foreach (Item item in itemsWantToSell)
                    {
                        if (item.itemType == sellTradeRows[i].itemData.itemType)
                        {
                            // The count is cast to int before it is reapplied to the row.
                            sellTradeRows[i].SetBuyAmount((int)item.count);
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
        }
    }

    /// <summary>
    /// Flips visibility without loading a trader or refreshing any rows.
    /// </summary>
    public void Toggle(){
        gameObject.SetActive(!gameObject.activeSelf);
    }

    /// <summary>
    /// Refuses the trade when buy value exceeds sell value. Otherwise it builds two strings: the
    /// player's offered items in yellow, and the trader's items in cyan under a "for" line, each
    /// wrapping after every fifth item. If nothing is taken from the trader, the second string
    /// becomes the "for free?" text.
    /// </summary>
    public void ClickedTradeButton(){
        if (buyValue > sellValue)
        {
            MessageScript.instance.DisplayMessageWithKey("yourItemsDontHaveEnoughValue", "", "", 2f);
            return;
        }
        string confirmationText = "";
        string confirmationText1 = "\n" + LoadMessageStrings.GetKey("for") + "<br>";
        bool gotSomething = false;
        
        int rowCount = 0;
        foreach (TradeRow tradeRow in sellTradeRows)
        {
            if (tradeRow.buyAmt > 0)
            {
                confirmationText += "<color=yellow>" + tradeRow.buyAmt + "</color>" + Item.GetSprite(tradeRow.itemData.itemType) + " ";
                rowCount++;
                if (rowCount % 5 == 0)
                {
                    confirmationText += "\n";
                }
            }
        }
        rowCount = 0;
        foreach (TradeRow tradeRow in buyTradeRows)
        {
            if (tradeRow.buyAmt > 0)
            {
                confirmationText1 += "<color=#00ffff>" + tradeRow.buyAmt + "</color>" + Item.GetSprite(tradeRow.itemData.itemType) + " ";
                gotSomething = true;
                rowCount++;
                if (rowCount % 5 == 0)
                {
                    confirmationText1 += "\n";
                }
            }
        }
        if (!gotSomething)
        {
            confirmationText1 = "\n" + LoadMessageStrings.GetKey("for free?");
        }
        // For example, sell 47 and buy 30 at 5 points give 17 / 5 = 3 friendship. The early return
        // above keeps this from being negative.
        friendshipToGain = (sellValue - buyValue) / pointsPerFriendship;
        string friendshipString = "\n\n<color=yellow>(+" + friendshipToGain + " " + LoadGeneralStrings.GetKey("Friendship") + "</color>)";
        confirmationText1 += friendshipString;
        try
        {
            // Popup 27 takes the two strings. If opening it throws, a generic yes/no popup
            // carrying only the friendship line is shown instead.
            PopupBox.instance.OpenPopup(27, new string[]{confirmationText, confirmationText1});
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            PopupBox.instance.OpenPopup(LoadGeneralStrings.GetKey("Trade") + "?" + "\n\n" + friendshipString, LoadGeneralStrings.GetKey("Trade"), LoadGeneralStrings.GetKey("Yes"), LoadGeneralStrings.GetKey("No"));
        }
        // The trade itself runs only when the popup's first button is clicked.
        PopupBox.instance.button0.onClick.AddListener(()=>{
            ActuallyTrade();
        });
    }

    /// <summary>
    /// Reads buyAmt, so it must run before the rows are reset.
    /// </summary>
    private bool CheckIfPlayerSellsItem(ItemType itemType)
    {
        foreach (TradeRow tradeRow in sellTradeRows)
        {
            if (tradeRow.buyAmt > 0 && tradeRow.itemData != null && tradeRow.itemData.itemType == itemType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fails if any selected row asks for more than the player currently holds, as happens when the
    /// inventory changed between selecting amounts and confirming.
    /// </summary>
    private bool CheckIfPlayerHasItemsHeWantsToSell(){
        foreach (TradeRow tradeRow in sellTradeRows)
        {
            if (tradeRow.buyAmt > 0 && Inventory.instance.getItemCount(tradeRow.itemData.itemType) < tradeRow.buyAmt)
            {
                return false;
            }
        }
        return true;
    }

    private void ActuallyTrade()
    {
        // if player got the items he wants to sell
        if (!CheckIfPlayerHasItemsHeWantsToSell()){
            PopupBox.instance.OpenPopup(55); // please sell through seller panel
            return;
        }
        {
            // add items

            int traderType = (int)trader.traderData.traderType;

            // Each bought item is removed from the trader. The pet, deed and outfit types set save
            // flags, spawn a pet, refresh the house UI or grant an outfit instead of entering the
            // player's inventory. Every other type is added to the player with the same amount.
            foreach (TradeRow tradeRow in buyTradeRows)
            {
                if (tradeRow.buyAmt > 0)
                {
                    inventory.RemoveItem(tradeRow.itemData.itemType, tradeRow.buyAmt);

                    if (tradeRow.itemData.itemType == ItemType.Golden_Retriever_Dog)
                    {
                        Game.current.hasBoughtGoldenRetrieverFromFarmer = true;
                        Toolbox.instance.characterManager.SpawnDog(false);
                    }
                    else if (tradeRow.itemData.itemType == ItemType.Unique_Havencat)
                    {
                        Game.current.hasBoughtHavencatFromFarmer = true;
                        Toolbox.instance.characterManager.SpawnDog(true);
                    }
                    else if (tradeRow.itemData.itemType == ItemType.House_Deed)
                    {
                        Game.current.hasUnlockedHouseBuildingSystem = true;
                        Toolbox.instance.houseCanvas.UpdateUI();
                        Toolbox.instance.notificationManager.DisplayIfNotYetSeen(11);
                        
                    }
                    else if (tradeRow.itemData.itemType == ItemType.Remote_Outfit_Unlock)
                    {
                        OutfitType outfitType = tradeRow.outfitType;
                        GrantOutfits.instance.GainNewOutfit(outfitType);
                    }
                    else
                    {
                        Inventory.instance.AddItem(tradeRow.itemData.itemType, tradeRow.buyAmt);
                    }
                }
            }

            // Each sold item is added to the trader and removed from the player. Selling either
            // overalls shirt grants an achievement.
            foreach (TradeRow tradeRow in sellTradeRows)
            {
                if (tradeRow.buyAmt > 0)
                {
                    inventory.AddItem(tradeRow.itemData.itemType, tradeRow.buyAmt);
                    Inventory.instance.RemoveItem(tradeRow.itemData.itemType, tradeRow.buyAmt);

                    if (tradeRow.itemData.itemType == ItemType.Shirt_Boy_Overalls || tradeRow.itemData.itemType == ItemType.Shirt_Girl_Overalls)
                    {
                        AchievementManager.instance.GainAchievement(AchievementType.ThatsMyShirt);
                    }
                }
            }

            // Computed before the reset below, which clears the buyAmt values this check reads.
            bool gotJoshHisFavoriteOveralls = CheckIfPlayerSellsItem(ItemType.Shirt_Boy_Overalls) || CheckIfPlayerSellsItem(ItemType.Shirt_Girl_Overalls);

            foreach (TradeRow tradeRow in buyTradeRows){
                tradeRow.ResetToDefault();
            }
            foreach (TradeRow tradeRow in sellTradeRows){
                tradeRow.ResetToDefault();
            }

            if (friendshipToGain > 0){
                friendshipGainedStringTmp = "\n<color=blue>(+" + friendshipToGain + " " + LoadGeneralStrings.GetKey("Friendship") + ")</color>";
            }
            else
            {
                friendshipGainedStringTmp = "";
            }
            
            

            // Only the first matching branch runs. The blacksmith's first gift and the Josh
            // overalls case take priority over the tiers. For example, a gain of 8 reaches the ">=
            // 7" tier, which plays audio 3 and shows dialog 84, while a gain of 0 shows nothing.
            if (trader.traderData.traderType == TraderType.Lone_Blacksmith && friendshipToGain >= 1 && !Game.current.hasGivenItemsToSteelTraderBefore){
                Game.current.hasGivenItemsToSteelTraderBefore = true;
                Dialog.instance.Display(81);
            }
            else if (trader.traderData.traderType == TraderType.Cattleman_Josh & gotJoshHisFavoriteOveralls)
            {
                print("Tried to sell Josh his shirt");
                Dialog.instance.Display(114);
            }
            else if (friendshipToGain >= 20){
                VoiceManager.instance.PlayTraderAudio(traderType, 5);
                Dialog.instance.Display(82);
            }
            else if (friendshipToGain >= 10){
                VoiceManager.instance.PlayTraderAudio(traderType, 4);
                Dialog.instance.Display(83);
            }
            else if (friendshipToGain >= 7){
                VoiceManager.instance.PlayTraderAudio(traderType, 3);
                Dialog.instance.Display(84);
            }
            else if (friendshipToGain >= 5){
                VoiceManager.instance.PlayTraderAudio(traderType, 2);
                Dialog.instance.Display(85);
            }
            else if (friendshipToGain >= 3){
                VoiceManager.instance.PlayTraderAudio(traderType, 1);
                Dialog.instance.Display(86);
            }
            else if (friendshipToGain >= 1){
                VoiceManager.instance.PlayTraderAudio(traderType, 0);
                Dialog.instance.Display(87);
            }

            // The gain is added even when it is 0. The clamp applies only when the hard cap is on.
            Game.current.traderFriendships[traderType] += friendshipToGain;
            if (hardCapFriendshipAt100){
                if (Game.current.traderFriendships[traderType] >= 100){
                    Game.current.traderFriendships[traderType] = 100;
                }
            }

            // A trade that earns friendship closes the panel, moves the camera for boat traders
            // and may defer dismissal. A trade that earns nothing plays a different sound, then
            // either reopens or dismisses immediately.
            if (friendshipToGain > 0)
            {
                Close();
                if (trader.traderData.hasBoatAndCanBeDismissed)
                {
                    Toolbox.instance.setCamera(10, true, true);
                }
                if (!allowMultipleTrades)
                {
                    // The dismissal is deferred until the reaction dialog closes, so the dialog is
                    // not cut off by the boat leaving. The thanks dialogs run close twice on a click,
                    // so the dismissal takes itself off at its first run.
                    Dialog.OnClosePopup dismiss = null;
                    dismiss = ()=>{
                        Dialog.instance.close -= dismiss;
                        Dismiss();
                    };
                    Dialog.instance.close += dismiss;
                }
                AudioPlayer.PlaySound(3);
            }
            else
            {
                AudioPlayer.PlaySound(2);
                if (allowMultipleTrades)
                {
                    // Reopening refreshes both panels with the new inventories and counts another
                    // meeting in timesMetTrader.
                    OpenPanel(trader);
                }
                else
                {
                    Dismiss();
                }
            }

            // Runs after every trade, whichever branch was taken above.
            if (Toolbox.instance.boatManager.traderBoat != null)
            {
                Toolbox.instance.boatManager.traderBoat.UpdateGoldenRetrieverActiveSelf();
            }
            onTradeCompleted?.Invoke();
        }
    }

    /// <summary>
    /// Traders without a dismissable boat simply close. Online, a confirmation popup must be
    /// accepted first; offline, dismissal proceeds straight away.
    /// </summary>
    public void ClickedDismissButton()
    {
        if (trader.traderData.hasBoatAndCanBeDismissed)
        {
            if (!Photon.Pun.PhotonNetwork.OfflineMode)
            {
                PopupBox.instance.OpenPopup(23);
                PopupBox.instance.button0.onClick.AddListener(()=>{
                    ManuallyDismiss();
                });
            }
            else
            {
                ManuallyDismiss();
            }
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// When ads can be shown, dismissal happens only through the first button, which starts an ad
    /// break and then dismisses. The third button opens a store page without dismissing. Without
    /// ads, dismissal is immediate.
    /// </summary>
    private void ManuallyDismiss()
    {
        if (AdButton.CanShowAds)
        {
            PopupBox.instance.OpenPopup("The trader would like your support to watch this ad before he goes." +
            "\n\nIf you would like to also purchase the early access PC version, you get an ad free experience.", 
            "Watch Ad?", "Watch Ad", "Not for now", "Purchase", 1f);
            PopupBox.instance.button0.onClick.AddListener(()=>{
                CrazyAds.Instance.beginAdBreak();
                Dismiss();
            });
            PopupBox.instance.button2.onClick.AddListener(()=>{
                OpenURL.OpenURLStatic("steam://store/2020710");
            });
        }
        else
        {
            Dismiss();
        }
    }

    /// <summary>
    /// Routes dismissal through MultiplayerEvents. Leaving the boat and updating the save flags
    /// happen in OnDismissedTraderBoat.
    /// </summary>
    [Button]
    public void Dismiss()
    {
        MultiplayerEvents.instance.DismissTraderBoat();
    }

    /// <summary>
    /// Requires boatManager.traderBoat to be non-null. Each call increments tradersDismissed.
    /// </summary>
    public void OnDismissedTraderBoat()
    {
        Toolbox.instance.boatManager.traderBoat.leave();
        Close();
        Game.current.tradersDismissed++;
        Game.current.hasDismissedBoatBefore = true;
        Game.current.hasTraderDocked = false;
    }

    /// <summary>
    /// Worked example with base tax 100 and friendship 60: the reduction is 30, giving 70.
    /// Pants_Lover lowers it to 65, a sandbox setting of 100% keeps 65, and 65/5 = 13 leaves 65.
    /// For the Witch, 5 points per Bone_Altar level are added to friendship, capped at 50, and this
    /// also changes the displayed value.
    /// </summary>
    void RecalculateTax()
    {
        baseTax = Game.current.traderBaseTax;

        friendship = Game.current.traderFriendships[(int)trader.traderData.traderType];
        if (trader.traderData.traderType == TraderType.Witch)
        {
            int bonus = Toolbox.instance.buildingManager.GetBuildingTotalLevels(BuildingType.Bone_Altar) * 5;
            if (bonus > 50)
            {
                bonus = 50;
            }
            friendship += bonus;
        }
        taxReducedByFriendship = Mathf.RoundToInt(friendship/100f * friendshipTaxReduction);
        if (taxReducedByFriendship > friendshipTaxReduction) // just in case
        {
            taxReducedByFriendship = friendshipTaxReduction;
        }

        // Reads traderBaseTax directly, so baseTax is only stored and plays no part in the result.
        tax = Game.current.traderBaseTax - taxReducedByFriendship; // make it along a line btw the two friendships
        if (Game.current.HasTrait(TraitType.Pants_Lover)) // pants lover trader giftshop
        {
            tax -= 5;
        }
        // The clamp to 0 happens before sandbox scaling, so a negative tax is never scaled.
        if (tax < 0)
        {
            tax = 0;
        }
        tax = Mathf.RoundToInt(tax * Game.current.sandboxData.taxAmountPercent/100f);
        // Mathf.RoundToInt rounds halves to even, so 62.5 / 5 = 12.5 becomes 12, giving 60 rather
        // than 65.
        tax = Mathf.RoundToInt(tax/5f) * 5;// make it to nearest 5%
        taxText.text = tax + "%";
        friendshipText.text = friendship + "%";


    }

    /// <summary>
    /// Only active rows count. The buy side sums the row's finalTradeValue as floats and rounds
    /// once at the end. The sell side uses the integer base tradeValue with no tax applied. The
    /// button accepts a gift to the trader but rejects a trade with nothing offered.
    /// </summary>
    public void RecalculateValueTexts()
    {
        float buyCount = 0;
        foreach (TradeRow tradeRow in buyTradeRows)
        {
            if (tradeRow.gameObject.activeSelf)
            {
                buyCount += tradeRow.buyAmt * tradeRow.finalTradeValue;
            }
        }
        buyValue = Mathf.RoundToInt(buyCount);
        string conctnatedValueString = LoadGeneralStrings.GetKey("Value");
        buyValueText.text = conctnatedValueString + ": " + buyValue;
        // items the user has valued
        sellValue = 0;
        foreach (TradeRow tradeRow in sellTradeRows)
        {
            if (tradeRow.gameObject.activeSelf)
            {
                sellValue += tradeRow.buyAmt * tradeRow.itemData.tradeValue;
            }
        }
        
        sellValueText.text = conctnatedValueString + ": " + sellValue;


        tradeButton.interactable = sellValue >= buyValue && sellValue > 0;
    }

    /// <summary>
    /// Only hides the panel; the trader reference and the row state remain.
    /// </summary>
    private void Close()
    {
        gameObject.SetActive(false);
    }

}
