/*
 * One item slot in the giant bird nest repair. A click opens the stitch-nest dialog with the cost
 * filled in, and confirming checks the inventory and asks the nest to fix this slot through an RPC
 * to all clients. UpdateVisualObjAndBtnActiveSelf reflects Game.current.birdNestItemsGiven for
 * this id. While the nest is unbuilt, it also counts the given slots and calls the nest's
 * first-time fix once every slot is filled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.SmartFormat;

public class NestItemButton : MonoBehaviour
{
    public int id;
    public Button button;
    public Image icon;
    public GameObject visualObj;
    public GameObject visualObjToHide;

    public ItemType itemType;
    public int cost;

    public void Initialize()
    {
        button.onClick.AddListener(ClickedBtn);
        UpdateVisualObjAndBtnActiveSelf();
    }

    void ClickedBtn()
    {
        Dialog.instance.Display((int)Dialog.DialogType.Kewi_StitchNest);
        var newMsg = new { cost = cost, itemNameAndIcon = Item.GetNameAndSprite(itemType) };
        // The dialog's message is used as a Smart template and filled with cost and
        // itemNameAndIcon.
        Dialog.instance.SetTextMessage(Smart.Format(Dialog.instance.msg, newMsg));

        // Confirmation runs from the dialog's first button.
        Dialog.instance.btn1.onClick.AddListener(() => {
            if (Inventory.instance.CheckIfEnoughItems(itemType, cost))
            {
                Toolbox.instance.storyObjects.giantBirdNest.SendRpcToAllClientsToFixNestItem(id);
            }
        });
    }

    public void UpdateVisualObjAndBtnActiveSelf()
    {
        bool hasGivenItem = Game.current.birdNestItemsGiven[id];
        visualObj.SetActive(hasGivenItem);
        button.gameObject.SetActive(!hasGivenItem);

        // visualObjToHide is optional and skipped when unassigned.
        if (visualObjToHide) visualObjToHide.SetActive(!hasGivenItem);

        if (!Game.current.hasBuiltBirdNest)
        {
            // The slot count comes from the nest's button array, so birdNestItemsGiven needs at
            // least that many entries.
            int totalItemsRequired = Toolbox.instance.storyObjects.giantBirdNest.nestItemBtns.Length;
            int givenItems = 0;

            for (int i = 0; i < totalItemsRequired; i ++)
            {
                if (Game.current.birdNestItemsGiven[i]) givenItems ++;
            }

            // For example, with 4 slots all given, the count reaches 4 and the nest is fixed on
            // all players.
            if(givenItems >= totalItemsRequired)
            {
                Toolbox.instance.storyObjects.giantBirdNest.FixBirdNestForFirstTimeOnAllPlayers();
            }
        }
    }
}
