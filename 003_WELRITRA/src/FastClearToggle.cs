/*
 * Shows a fast-clear toggle for boss dungeons only after at least one ascension and when the game
 * data enables it. Changes to the toggle are stored in Game.current.fastClearBossDungeons. The
 * tooltip is built with SmartFormat from a localized template filled by SmartData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;

public class FastClearToggle : MonoBehaviour
{
    public Toggle fastClearToggle;
    public PopupScript popupScript;

    /// <summary>
    /// Editor Reset fills both references from components on this same GameObject.
    /// </summary>
    void Reset()
    {
        fastClearToggle = GetComponent<Toggle>();
        popupScript = GetComponent<PopupScript>();
    }

    void Start()
    {
        gameObject.SetActive(Game.current.ascensions > 0 && Main.instance.gameData.hasFastClearBossDungeonToggle);
        fastClearToggle.onValueChanged.AddListener(OnToggleFastClear);
        SmartData data = new()
        {
            value = "10",
            itemNameAndSprite = Item.GetSprite(ItemType.Gold) + Item.GetSprite(ItemType.Experience) + Item.GetSprite(ItemType.Dark_Matter)
        };
        // SmartFormat fills the template's placeholders by member name from data, so the value
        // "10" and the three currency sprites land in the tooltip.
        popupScript.body = Smart.Format(LoadMessageStrings.GetKey("FastClearToggleTooltip"), data);
    }

    private void OnToggleFastClear(bool isOn)
    {
        Game.current.fastClearBossDungeons = isOn;
    }

    //Struct for localizing text
    public struct SmartData
    {
        /// <summary>
        /// Read by name through the placeholders in the localized template.
        /// </summary>
        public string value;
        public string itemNameAndSprite;
    }
}
