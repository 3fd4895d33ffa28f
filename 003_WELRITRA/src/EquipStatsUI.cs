/*
 * Shows a detail panel for one piece of equipment and sends its equip and dismantle clicks to
 * EquipManager. UpdateUI stores the equipment and fills the title, icon, stats and shard value. It
 * compares the equipment with the equipped item of the same type to pick a message and at most one
 * of the green arrow, red arrow or yellow equal sign. Equipment of type None clears the texts and
 * hides the panel instead. The button handlers act on the equipment that UpdateUI last stored, so
 * UpdateUI must run before a click can do anything.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipStatsUI : MonoBehaviour
{
    /// <summary>
    /// Kept out of Unity serialization; only UpdateUI assigns it, and the button handlers read it.
    /// </summary>
    [NonSerialized]
    public Equip equip;

    public Image icon;
    public TMP_Text titleText;
    public TMP_Text bodyText1;
    public TMP_Text bodyText2;
    public TMP_Text shardText;
    public Button equipButton;
    public Button dismantleButton;
    public LockEquipButton lockEquipButton;
    public GameObject greenArrow;
    public GameObject redArrow;
    public GameObject yellowEqualSign;
    /// <summary>
    /// Invoked with each shown item once the panel and buttons are set up, but not for type None.
    /// </summary>
    public Action<Equip> onSelectEquip;

    private void Start()
    {
        equipButton.onClick.AddListener(ClickedEquip);
        dismantleButton.onClick.AddListener(ClickedDismantle);
    }

    void ClickedEquip()
    {
        EquipManager.instance.Equip(equip);
    }

    void ClickedDismantle()
    {
        EquipManager.instance.DismantleEquip(equip);
    }

    public void UpdateUI(Equip equip)
    {
        if (equip.type != EquipType.None)
        {
            this.equip = equip;
            titleText.text = equip.displayName;
            icon.sprite = equip.GetIcon();
            if (!icon.gameObject.activeSelf)
            {
                icon.gameObject.SetActive(true);
            }

            bodyText1.text = equip.GetText1();

            // An item that is already equipped gets no comparison text and no indicators.
            if (Game.current.equippedEquips.Contains(equip))
            {
                bodyText2.text = "";

                yellowEqualSign.SetActive(false);
                greenArrow.SetActive(false);
                redArrow.SetActive(false);
            }
            else
            {
                Equip currentEquippedGear = Game.current.equippedEquips.Find((Equip e) => e.type == equip.type);

                // If no gear of comparable type found
                if (currentEquippedGear == null)
                {
                    bodyText2.text = "<color=#44ff44>" + LoadGeneralStrings.GetKey("Stronger than equipped gear!");
                    
                    greenArrow.SetActive(true);
                    redArrow.SetActive(false);
                    yellowEqualSign.SetActive(false);
                }
                else
                {
                    // A negative result means the shown item is weaker, zero means equal, and
                    // positive means stronger. For example, -1 sets isWeaker, which gives the red
                    // text and the red arrow.
                    int sameTypeCompare = EquipManager.CompareSameTypeStrength(equip, currentEquippedGear);
                    // Equal
                    if (sameTypeCompare == 0)
                    {
                        yellowEqualSign.SetActive(true);
                        greenArrow.SetActive(false);
                        redArrow.SetActive(false);

                        bodyText2.text = "<color=#AAAAAA>" + LoadGeneralStrings.GetKey("Equal strength to current gear");
                    }
                    else
                    {
                        bool isWeaker = sameTypeCompare < 0;

                        bodyText2.text = isWeaker ? "<color=#ff4444>" + LoadGeneralStrings.GetKey("Weaker than equipped gear") :
                            "<color=#44ff44>" + LoadGeneralStrings.GetKey("Stronger than equipped gear!");

                        greenArrow.SetActive(!isWeaker);
                        redArrow.SetActive(isWeaker);
                        yellowEqualSign.SetActive(false);
                    }
                }
            }

            // Show the panel
            gameObject.SetActive(true);

            // Can't dismantle or equip if equipped already
            var alreadyEquipped = Game.current.equippedEquips.Contains(equip);
            equipButton.gameObject.SetActive(!alreadyEquipped);
            dismantleButton.gameObject.SetActive(!alreadyEquipped);
            // The lock button needs both an unequipped item and the lock feature enabled in the
            // game data.
            lockEquipButton.gameObject.SetActive(!alreadyEquipped && Main.instance.gameData.hasLockEquipFeature);

            onSelectEquip?.Invoke(equip);

            shardText.text = "+" + equip.shardValue.ToString();
        }
        else
        {
            titleText.text = "";
            bodyText1.text = bodyText2.text = "";
            icon.gameObject.SetActive(false);
            
            // Hide the panel
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the panel but keeps the stored equipment, so the handlers still refer to it.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
