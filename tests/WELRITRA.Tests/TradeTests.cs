// Tests of trading in the game scene: the first trader's boat docks, the player sells items for their value and buys
// the trader's items at the trader's taxed price.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class TradeTests
{
    /// <summary>
    /// A new game where the first trader (the one the repaired lighthouse brings) docks with the stock the game gives
    /// it (100 candles among it), the player holds 12 wood and clicks the boat's speech bubble, which opens the trade panel.
    /// </summary>
    static TradePanel DockTraderAndTalk()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox.instance.boatManager.SpawnFirstSteelTrader(true);
        Loop.RunFrames(2);
        Boat boat = Toolbox.instance.boatManager.traderBoat;
        Inventory.instance.AddItem(ItemType.Wood, 12, false);
        boat.ClickedSpeechBubble();
        Loop.RunFrames(1);
        Assert.True(Toolbox.instance.tradePanel.isOpen);
        return Toolbox.instance.tradePanel;
    }

    /// <summary>What the player does in a row: types the amount into its field.</summary>
    internal static void Type(Transform rows, ItemType item, int amount)
    {
        TradeRow row = rows.GetComponentsInChildren<TradeRow>().Single(r => r.itemData.itemType == item);
        row.inputField.text = amount.ToString();
        row.inputField.onEndEdit.Invoke(row.inputField.text);
    }

    /// <summary>Clicks the trade button and confirms the popup, if one opened.</summary>
    internal static void TradeAndConfirm(TradePanel panel)
    {
        panel.ClickedTradeButton();
        if (PopupBox.instance.popupGroup.activeSelf) PopupBox.instance.button0.onClick.Invoke();
        Loop.RunFrames(1);
    }

    static int Player(ItemType item) => Inventory.instance.getItemCount(item);

    [Fact]
    public void SoldValuePaysForTheTaxedPriceAndTheGoodsChangeHands()
    {
        TradePanel panel = DockTraderAndTalk();
        Inventory trader = panel.inventory;

        // A candle is worth 2 and the first trader's tax is 50%: 4 candles cost 12, what 12 wood is worth.
        Type(panel.sellPanelScrollRectContent, ItemType.Wood, 12);
        Type(panel.buyPanelScrollRectContent, ItemType.Candle, 4);
        TradeAndConfirm(panel);

        Assert.Equal(0, Player(ItemType.Wood));
        Assert.Equal(4, Player(ItemType.Candle));
        Assert.Equal(96, trader.getItemCount(ItemType.Candle));
        Assert.Equal(12, trader.getItemCount(ItemType.Wood));
        // An even trade gains no friendship, and the trader leaves.
        Assert.Equal(0, Game.current.traderFriendships[(int)TraderType.Alchemist]);
        Assert.Equal(1, Game.current.tradersDismissed);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void BuyingForMoreThanTheSoldValueIsRefusedAndNothingChanges()
    {
        TradePanel panel = DockTraderAndTalk();
        Inventory trader = panel.inventory;

        // 5 candles are worth 10 untaxed, but cost 15 with the tax: 12 wood does not pay for them.
        Type(panel.sellPanelScrollRectContent, ItemType.Wood, 12);
        Type(panel.buyPanelScrollRectContent, ItemType.Candle, 5);
        Assert.False(panel.tradeButton.interactable);
        TradeAndConfirm(panel);

        Assert.Equal(12, Player(ItemType.Wood));
        Assert.Equal(0, Player(ItemType.Candle));
        Assert.Equal(100, trader.getItemCount(ItemType.Candle));
        Assert.Equal(0, trader.getItemCount(ItemType.Wood));
        Assert.True(panel.isOpen);
        Assert.Equal(0, Game.current.tradersDismissed);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AGenerousTradeIsThankedTheTraderLeavesOnceAndTheNextTraderComes()
    {
        TradePanel panel = DockTraderAndTalk();
        Boat first = Toolbox.instance.boatManager.traderBoat;

        // 12 wood for 2 candles (6 taxed): 6 surplus gains a friendship point, and the trader thanks.
        Type(panel.sellPanelScrollRectContent, ItemType.Wood, 12);
        Type(panel.buyPanelScrollRectContent, ItemType.Candle, 2);
        TradeAndConfirm(panel);
        Assert.Equal(1, Game.current.traderFriendships[(int)TraderType.Alchemist]);
        Assert.Equal(87, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(3);
        Assert.Equal(1, Game.current.tradersDismissed);
        Assert.Equal(Boat.BoatState.Leaving, first.state);

        // With the lighthouse repaired, the next trader comes after the interval; before the explorers' map it is
        // the Lone Blacksmith.
        Game.current.fixedLighthouse = true;
        Loop.RunFrames(30 * 40);
        Boat next = Toolbox.instance.boatManager.traderBoat;
        Assert.True(first == null && next != null);
        Assert.Equal(TraderType.Lone_Blacksmith, next.trader.traderData.traderType);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheFixedLighthouseIsSelectedAndItsPanelSummonsATraderPaidAndRefusesUnpaid()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        BoatManager boats = tb.boatManager;
        // The lighthouse was repaired; the player walks up beside it and clicks it.
        Game.current.fixedLighthouse = true;
        BuildingScript lighthouse = BuildingManager.instance.buildings.Single(b => b.buildingType == BuildingType.Lighthouse);
        tb.player.character.Teleport(lighthouse.transform.position + Vector3.right);
        Loop.RunFrames(2);
        TestScenes.MouseClick(lighthouse.transform.position);
        Assert.Same(lighthouse, BuildingManager.instance.selectedBuilding);
        LighthousePanel panel = tb.uiManager.lighthousePanel;
        Assert.True(panel.isOpen);

        // The Lone Blacksmith's summon button: refused without its price, then paid.
        int smith = tb.traderManager.traderDatas.ToList().FindIndex(d => d.traderType == TraderType.Lone_Blacksmith);
        SummonTraderInstantlyButton summon = panel.GetComponentsInChildren<SummonTraderInstantlyButton>().Single(b => b.name.EndsWith("(" + smith + ")"));
        CostData price = tb.traderManager.traderDatas[smith].instantArriveCostData;
        summon.button.onClick.Invoke();
        Loop.RunFrames(2);
        Assert.Null(boats.traderBoat);
        Inventory.instance.AddItem(price.itemType, price.cost, false);
        summon.button.onClick.Invoke();
        Loop.RunFrames(2);

        Assert.Equal(TraderType.Lone_Blacksmith, boats.traderBoat.trader.traderData.traderType);
        Assert.Equal(0, Inventory.instance.getItemCount(price.itemType));
        TestScenes.AssertNoException();
    }
}
