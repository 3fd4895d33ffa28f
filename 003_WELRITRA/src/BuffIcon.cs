/*
 * One buff icon with two modes. As a cast button it shows the owned potion count; on click it
 * checks the rune limit and the stock, then activates a new buff of its type and level and colours
 * a rune. Otherwise it shows how much of an active buff is left, as a dark fill and whole seconds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuffIcon : MonoBehaviour
{
    public Buff buff;
    public TextMeshProUGUI durationText;
    public PopupScript popupScript;
    public Image icon;
    public Image blackFill;
    public bool isCastButton;

    int count;
    ItemType potionRequired;

    public void SetBuff(Buff buff)
    {
        this.buff = buff;
        icon.sprite = buff.icon;
        popupScript.title = buff.displayName;
        popupScript.body = buff.description;
        gameObject.SetActive(true);
    }

    void Start()
    {
        if (isCastButton)
        {
            GetComponent<Image>().color = Color.white;
            // The Button is added at runtime only for cast icons, so display icons do not react to
            // clicks.
            gameObject.AddComponent<Button>().onClick.AddListener(CastBuff);
            blackFill.fillAmount = 0;
        }
    }

    void CastBuff()
    {
        bool buffAlreadyActive = false;
        foreach (var currBuff in BuffManager.instance.currentBuffs)
        {
            if(buff.id == currBuff.id)
            {
                buffAlreadyActive = true;
                break;
            }
        }

        // Recasting an already active buff skips the rune limit. With two runes and two potion
        // buffs active, only a buff whose id matches one of them can still be cast.
        if (BuffManager.instance.GetPotionBuffCount() >= Toolbox.instance.buildingManager.GetBuildingCount(BuildingType.Rune) && !buffAlreadyActive)
        {
            MessageScript.instance.DisplayMessageWithKey("BuildAnotherRune", BuildingData.GetBuildingName(BuildingType.Rune));
            return;
        }

        if(count <= 0)
        {
            MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(potionRequired));
            return;
        }

        if(Inventory.instance.CheckIfEnoughItems(potionRequired, 1, true, true))
        {
            Game.current.potionsUsed += 1;
            // A fresh Buff is built instead of passing the panel's display instance, so the
            // activated buff starts with its own full duration.
            Buff newBuff = new Buff(buff.buffType, buff.level);

            BuffManager.instance.ActivateBuff(newBuff);
            if(Toolbox.instance.buildingManager.selectedBuilding != null)
                RuneManager.instance.SetThisRuneColor(Toolbox.instance.buildingManager.selectedBuilding, buff.data.color, buff.maxDuration);
        }       
    }
    void Update()
    {
        if (isCastButton)
        {
            count = 0;
            if (buff.level == 1)
            {
                potionRequired = ItemType.MinorPotion;
            } 
            else if (buff.level == 2)
            {
                potionRequired = ItemType.MajorPotion;
            }

            count = Inventory.instance.getItemCount(potionRequired);
            durationText.text = count.ToString();
        } else
        {
            // Fill is the share of time already used: a maximum of 60 with 45 left gives 0.25.
            blackFill.fillAmount = (buff.maxDuration - buff.durationLeft) / buff.maxDuration;
            durationText.text = buff.durationLeft.ToString("F0");
        }
    }
}
