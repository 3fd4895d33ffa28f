using TMPro;
using UnityEngine;

/// <summary>
/// One row of the fish inventory list; the list reuses the rows and rebinds them while scrolling.
/// </summary>
public class FishButton : MonoBehaviour
{
    public TMP_Text nameText, priceText;

    public void Initialize(Fish fish)
    {
        if (nameText != null) nameText.text = fish.displayName + " Lv " + fish.level;
        if (priceText != null)
        {
            priceText.text = fish.skillPointValue > 0
                ? Item.GetSprite(ItemType.Skill_Point) + " " + fish.skillPointValue
                : Item.GetSprite(ItemType.Gold) + " " + Game.ConvertToString(fish.price);
        }
    }
}
