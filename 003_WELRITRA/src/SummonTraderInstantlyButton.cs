/*
 * Lets the player pay to make one trader's boat arrive at once. Awake picks the trader data by the
 * index Toolbox.getIndex takes from the object's name, fills the texts and popup from it, and
 * hooks up the click. OnEnable shows a lock overlay when the trader is unavailable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SummonTraderInstantlyButton : MonoBehaviour
{
    public GameObject lockedPanelBlocker;
    public Button button;
    public TMP_Text traderNameText;
    public TMP_Text costText;
    public PopupScript popupScript;
    private TraderData traderData;
    private int index;

    private void Awake()
    {        
        index = Toolbox.getIndex(name);
        traderData = Toolbox.instance.traderManager.traderDatas[index];
        traderNameText.text = traderData.traderName;

        costText.text = "-" + traderData.instantArriveCostData.cost + " " + Item.GetSprite(traderData.instantArriveCostData.itemType);

        popupScript.title = traderData.instantArriveCostData.itemData.displayName;
        popupScript.body = traderData.instantArriveCostData.itemData.displayDesc;

        button.onClick.AddListener(ClickedBtn);
    }

    private void OnEnable()
    {
        // This reads traderData, which Awake sets; Unity calls Awake before the first OnEnable of
        // the same component. Witch is locked by the boat manager's flag, Lone_Blacksmith is never
        // locked, and any other type stays locked until Pufferfish_Trap is researched.
        if(traderData.traderType == TraderType.Witch)
        {
            lockedPanelBlocker.SetActive(!Toolbox.instance.boatManager.canSpawnWitchTrader);
        }
        else if (traderData.traderType == TraderType.Lone_Blacksmith)
        {
            lockedPanelBlocker.SetActive(false);
        }
        else //Assume is steeltrader.
        {
            lockedPanelBlocker.SetActive(!Game.current.CheckIfHasResearched(ResearchType.Pufferfish_Trap));
        }

        
    }

    void ClickedBtn()
    {
        // Only one trader boat can be docked at a time, so the click is refused while one is
        // there.
        if (Toolbox.instance.boatManager.isTraderBoatCurrentlyDocked)
        {
            MessageScript.instance.DisplayMessageWithKey("You must dismiss and wait for the current trader to leave before you can summon a new one.","","", 2f);
            return;
        }

        // The boat spawns only when the cost check returns true.
        if(Inventory.instance.CheckIfEnoughItems(new CostData[] { traderData.instantArriveCostData }, true))
        Toolbox.instance.boatManager.SpawnTraderBoat(traderData.traderType);
    }
    
}
