/*
 * Runs an accessory picker. Next and previous advance every AccessoryManager in players together.
 * The name, effect text and icon are then refreshed from the first manager, whose index and icon
 * list act as the reference for the display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AccessorySelection : MonoBehaviour
{
    public CharacterSelection characterSelection;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI effectText;
    public AccessoryManager[] players;
    public Image iconImage;
    Sprite[] icons;
    AccessoryManager player => players[0];

    void Start()
    {
        // Icons are cached once from the first player, and UpdateTextsAndIcon reads this cached
        // array.
        icons = player.icons;
        UpdateTextsAndIcon();
    }
    public void NextAccessory()
    {
        foreach (var p in players) p.NextAccessory();
        UpdateTextsAndIcon();
    }
    public void PrevAccessory()
    {
        foreach (var p in players) p.PrevAccessory();
        UpdateTextsAndIcon();
    }

    public void UpdateTextsAndIcon()
    {
        int currAccInt = player.currAccessory;
        Accessory currAccessory = new Accessory(currAccInt);
        nameText.text = currAccessory.name;
        effectText.text = currAccessory.effect;
        // An index past the icon list hides the image instead of indexing out of range; with three
        // icons, index 3 disables it.
        if (currAccInt >= icons.Length)
        {
            iconImage.enabled = false;
        }
        else
        {
            iconImage.sprite = icons[currAccInt];
            iconImage.enabled = true;
        }
    }
}
