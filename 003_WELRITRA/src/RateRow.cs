/*
 * One row of a rate table. Awake remembers the inspector colors of the two rate labels, and
 * SetValues fills in the tier name and color and both rates, greying the rates when the next one
 * is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RateRow : MonoBehaviour
{
    public Image image;
    public TMP_Text tierLabel;
    public TMP_Text currentRateText;
    public TMP_Text nextRateText;

    Color whiteColor;
    Color greenColor;

    private void Awake()
    {
        // A row without its current-rate label logs its object name and skips capturing colors.
        if(currentRateText == null)
        {
            Debug.LogError(name);
            return;
        }
        whiteColor = currentRateText.color;
        greenColor = nextRateText.color;
    }

    public void SetValues(Rarity rarity, float currentRate, float nextRate)
    {
        tierLabel.text = Toolbox.instance.equipManager.GetRarityString(rarity);
        // One decimal place plus a percent sign, so 7.25 shows as 7.3% and 40 shows as 40.0%.
        currentRateText.text = string.Format("{0:0.0}%", currentRate);
        nextRateText.text = string.Format("{0:0.0}%", nextRate);
        currentRateText.color = nextRate <= 0 ? Color.grey : whiteColor;
        nextRateText.color = nextRate <= 0 ? Color.grey : greenColor;
        tierLabel.color = Toolbox.instance.equipManager.GetRarityColor(rarity);
    }
}
