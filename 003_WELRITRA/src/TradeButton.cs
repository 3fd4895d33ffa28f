/*
 * One trade offer. Initialize stores the trader, the item and amount paid, and the item and amount
 * received, then writes a label like "Buy 10 [sprite] for 20 [sprite]". ClickedButton grants the
 * reward and has the trader speak when the inventory check passes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;	

public class TradeButton : MonoBehaviour
{
    public ItemType itemTypeCost;
    public int cost;
    public ItemType itemTypeReward;
    public int reward;

    Character trader;
    int index;

    private void Awake()
    {        
        index = Toolbox.getIndex(name);
    }

    public void Initialize(Character trader, ItemType itemTypeCost, int cost, ItemType itemTypeReward, int reward)
    {
        
        this.trader = trader;
        this.itemTypeCost = itemTypeCost;
        this.cost = cost;
        this.itemTypeReward = itemTypeReward;
        this.reward = reward;

        GetComponentInChildren<TextMeshProUGUI>().text = "Buy " + reward + " " + Item.GetSprite(itemTypeReward) + " for " + cost + " " + Item.GetSprite(itemTypeCost);
    }

    public void ClickedButton()
    {
        // The reward is added only when the check returns true. The message always says Steel,
        // whatever itemTypeReward is.
        if(Inventory.instance.CheckIfEnoughItems(itemTypeCost, cost, true, true))
        {
            Inventory.instance.AddItem(itemTypeReward, reward, true);
            MessageScript.instance.displayMessage("Trade successful, gained " + reward + " Steel", 2f, false, "");
            trader.speaker.speak("Thanks. Come back anytime.", -1f);
        }
    }


}
