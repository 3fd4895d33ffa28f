/*
 * Lets the player set the stat and rest thresholds at which settlers take a break, using two
 * sliders in steps of ten percent. Start loads the saved percentages into the sliders and hooks
 * both to UpdateUI, which formats the localized descriptions, shows warnings and writes the slider
 * values back to the current game.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using TMPro;

public class BreaksPanel : MonoBehaviour
{
    public Slider minThresholdSlider;
    public Slider minThresholdSliderRest;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI descTextRest;
    public TextMeshProUGUI warningText;
    public TextMeshProUGUI warningText2;
    public LocalizedString descriptionStringReference;
    public LocalizedString descriptionRestStringReference;

    // Start is called before the first frame update
    void Start()
    {
        // Saved values are percentages while the sliders work in tens, so a stored 40 puts the
        // slider at 4.
        minThresholdSlider.value = Game.current.minimumStatsBeforeBreaking / 10;
        minThresholdSliderRest.value = Game.current.minimumRestBeforeBreaking / 10;
        minThresholdSlider.onValueChanged.AddListener((float value) =>
        {
            UpdateUI();
        });
        minThresholdSliderRest.onValueChanged.AddListener((float value) =>
        {
            UpdateUI();
        });
        // This first call also saves the values read back from the sliders, replacing the stored
        // ones before the player touches anything.
        UpdateUI();
    }

    private void UpdateUI()
    {
        // The cast applies before the multiply, so a slider at 3.7 gives 30, not 37.
        int value = (int)minThresholdSlider.value * 10;
        descText.text = string.Format(descriptionStringReference.GetLocalizedString(), "<color=#00ffff>" + value + "%</color>");
        int valueRest = (int)minThresholdSliderRest.value * 10;
        descTextRest.text = string.Format(descriptionRestStringReference.GetLocalizedString(), "<color=#00ffff>" + valueRest + "%</color>");
        warningText.gameObject.SetActive(minThresholdSlider.value == 0 || minThresholdSliderRest.value == 0);
        warningText2.text = "";

        // The stats threshold is compared with each food and drink building's minimum, and the
        // rest threshold with the rock's; a threshold of 60 against a cookhouse minimum of 50 adds
        // the cookhouse line.
        if (value > Game.current.cookhouseMinHunger)
        {
            warningText2.text += $"\nCookhouses only allow idle settlers with less than {Game.current.cookhouseMinHunger} Hunger to use it. This may cause settlers to remain idle before then!";
        }
        if (value > Game.current.snackTableMinHunger)
        {
            warningText2.text += $"\nSnack Tables only allow idle settlers with less than {Game.current.snackTableMinHunger} Hunger to use it. This may cause settlers to remain idle before then!";
        }
        if (value > Game.current.waterTankMinThirst)
        {
            warningText2.text += $"\nWater Tanks only allow idle settlers with less than {Game.current.waterTankMinThirst} Thirst to use it. This may cause settlers to remain idle before then!";
        }
        if (valueRest > Game.current.rockMinSleep)
        {
            warningText2.text += $"\nRocks only allow idle settlers with less than {Game.current.rockMinSleep} Sleep to use it. This may cause settlers to remain idle before then!";
        }

        if (warningText2.text != "")
        {
            warningText2.text = "WARNING: The threshold is too high!" + warningText2.text;
        }

        // The warnings are built but then cleared when the building options do not show the
        // threshold feature.
        if (!Toolbox.instance.infoPanel.buildingOptions.showThresholdFeature)
        {
            warningText2.text = "";
        }

        Game.current.minimumStatsBeforeBreaking = value;
        Game.current.minimumRestBeforeBreaking = valueRest;
    }
}
