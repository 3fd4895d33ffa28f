/*
 * Labels one currency's amount. Start fills the hover popup's title and description from the
 * inventory's data for itemType, and Update writes the amount every frame.
 */
using UnityEngine;
using TMPro;

public class GoldExpPanel : MonoBehaviour
{
    public TMP_Text text;
    public ItemType itemType;

    void Reset()
    {
        text = GetComponentInChildren<TMP_Text>();
    }

    void Start()
    {
        PopupScript popupScript = GetComponent<PopupScript>();
        ItemData itemData = Inventory.instance.getItemData(itemType);
        popupScript.title = itemData.displayName;
        popupScript.body = itemData.displayDesc;
    }

    /// <summary>
    /// Only Gold, Experience, Shard, Dreamsand and Purplesand are handled. For any other itemType
    /// the text is left unchanged.
    /// </summary>
    void Update()
    {
        if (itemType == ItemType.Gold)
        {
            text.text = Game.ConvertToString(Game.current.gold, false);
        }

        if (itemType == ItemType.Experience)
        {
            text.text = Game.ConvertToString(Game.current.exp, false);
        }

        if (itemType == ItemType.Shard)
        {
            text.text = Game.ConvertToString(Game.current.shards, false);
        }

        if (itemType == ItemType.Dreamsand)
        {
            text.text = Game.ConvertToString(Game.current.dreamsand, false);
        }

        if (itemType == ItemType.Purplesand)
        {
            text.text = Game.ConvertToString(Game.current.purplesand, false);
        }
    }
}
