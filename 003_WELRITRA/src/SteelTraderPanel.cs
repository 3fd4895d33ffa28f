/*
 * On Start, sets up each child of tradeButtonsGroup as a TradeButton that trades one item for
 * Scrap_Metal, with the item and amount chosen by the child's position.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SteelTraderPanel : MonoBehaviour
{
    public Transform tradeButtonsGroup;
    public Character trader;

    private void Start()
    {
        int cost = 10;
        int reward = 99;
        ItemType itemCost = ItemType.Plank1;

        // Children past index 5 match no case and keep the values from the case before, so they
        // repeat the Crude_Blade, 1 offer.
        int i = 0;
        foreach (Transform child in tradeButtonsGroup)
        {
            switch (i)
            {
                case 0:
                    reward = 20;
                    itemCost = ItemType.Plank1;
                    break;
                case 1:
                    reward = 20;
                    itemCost = ItemType.Rock1;
                    break;
                case 2:
                    reward = 20;
                    itemCost = ItemType.Berry;
                    break;
                case 3:
                    reward = 10;
                    itemCost = ItemType.Spring;
                    break;
                case 4:
                    reward = 2;
                    itemCost = ItemType.Trap_Pufferfish;
                    break;
                case 5:
                    reward = 1;
                    itemCost = ItemType.Crude_Blade;
                    break;
            }

            // The local reward goes into the cost slot and cost into the reward slot. So child 0
            // costs 20 Plank1 and gives 10 Scrap_Metal, and child 5 costs 1 Crude_Blade for 10.
            child.GetComponent<TradeButton>().Initialize(trader, itemCost, reward, ItemType.Scrap_Metal, cost);

            i++;
        }
        
    }

    public void close()
    {
        gameObject.SetActive(false);
    }



}
