/*
 * Shows the popup for the shop upgrade the player is standing at. Open fills the name and
 * description. Update refreshes the cost text every frame while the popup is visible and handles
 * the buy and list-all-bonuses keys. Purchase raises the upgrade's level in Game.current and
 * flashes the popup green. If the upgrade became maxed, it regenerates the shop that lastTrigger
 * points to, so lastTrigger must be set before a purchase.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RogueShopPanel : MonoBehaviour
{
    public Image popup;
    public TMP_Text nameText;
    public TMP_Text descText;
    public TMP_Text costText;

    private Color popupOriginalColor;
    /// <summary>
    /// Lerp parameter for the purchase flash. It starts at 1 (original colour), is reset to 0 on
    /// purchase and grows with time.
    /// </summary>
    private float colorLerpDuration;

    public BoathouseUpgrade boathouseUpgrade { get; private set; }
    [HideInInspector]public OnTriggerEnterShowShopUpgrade lastTrigger;

    void Start()
    {
        popupOriginalColor = popup.color;
        colorLerpDuration = 1;
    }

    public void Open(BoathouseUpgrade boathouseUpgrade)
    {
        nameText.text = boathouseUpgrade.name;
        descText.text = boathouseUpgrade.desc;
        popup.gameObject.SetActive(true);
        
        // Animate popup when popup had a change it's data
        if (this.boathouseUpgrade != boathouseUpgrade)
        {
            popup.GetComponent<Animator>().Play(0, -1, 0);
            this.boathouseUpgrade = boathouseUpgrade;
        }
    }

    public void Close()
    {
        popup.gameObject.SetActive(false);
    }

    void Update()
    {
        if (popup.gameObject.activeSelf)
        {
            CostData cost = boathouseUpgrade.GetCost();
            // The price turns orange (#ffaa00) when the player cannot afford it and stays white
            // otherwise.
            costText.text = LoadGeneralStrings.GetKey("Buy") + $" <color={(Inventory.instance.CheckIfHasItems(new CostData[] { cost }, false) ? "white" : "#ffaa00")}>({cost.cost}{Item.GetSprite(cost.itemType)})</color>";

            if (Input.GetKeyDown(SaveLoad.shortcutKeys.interactKey) && Inventory.instance.CheckIfEnoughItems(boathouseUpgrade.GetCost(), true))
            {
                Purchase();
            }
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.interact2Key))
            {
                string effectsString = "";
                // Collects the totals of every upgrade with level above 0, one per line, for the
                // bonuses popup.
                foreach (var upgrade in BH.upgrades)
                {
                    if (upgrade.level > 0)
                    {
                        effectsString += upgrade.totalEffectsString + "\n";
                    }
                }

                PopupBox.instance.OpenPopup(effectsString, LoadBoathouseStrings.GetKey("All bonuses"), LoadGeneralStrings.GetKey("Okay"), "", "", 1);
                PopupBox.instance.SetWidthMultiplier(1.5f);
            }

            // Color.Lerp clamps t to 1, so the green fades back to the original colour over about
            // one second and then stays there.
            popup.color = Color.Lerp(new Color(0, 0.6f, 0, popupOriginalColor.a), popupOriginalColor, colorLerpDuration);
            colorLerpDuration += Time.deltaTime;
        }
    }

    private void Purchase()
    {
        colorLerpDuration = 0;
        AudioPlayer.PlaySound(SfxType.Kaching);

        // The level is stored per upgrade id in the save. RecalculateStats then updates the
        // upgrade's values, including isMaxed, which the next line reads.
        Game.current.boathouseUpgrades[boathouseUpgrade.id]++;
        boathouseUpgrade.RecalculateStats();

        if (boathouseUpgrade.isMaxed)
        {
            // A maxed upgrade is removed by rebuilding that shop's slots.
            lastTrigger.rogueShop.RegenerateUpgrades();
            MessageScript.instance.DisplayMessageWithKey("Upgrade maxed", "", "", 2);
        }
        else
        {
            Open(boathouseUpgrade); // Refresh popup        
            MessageScript.instance.DisplayMessageWithKey("Upgrade purchased", "", "", 2);
        }
    }
}
