/*
 * Fills a set of child PotionRateBox panels with the potion drop rate for each level, either for
 * the current tier or as a green-tinted preview of the next tier. Awake, which only runs fully in
 * the game scene, collects the boxes and saves their default colours. The current rates are
 * refreshed on enable and whenever a spell levels up. ShowNextLevelRates and ShowCurrentLevelRates
 * switch between the preview and the normal colours.
 */
using UnityEngine;
using TMPro;
using NaughtyAttributes;
using UnityEngine.UI;

public class DisplayPotionRates : MonoBehaviour {
    public TMP_Text potionDropRateText;
    [ReadOnly] public PotionRateBox[] potionRateBoxes;

    [Header("Coloring of rate boxes")]
    public Image bgPanel;
    public TMP_Text dropRateStaticText;
    [ReadOnly] public Image[] panels;
    Color defaultPanelsColor;
    Color defaultBgPanelColor;
    Color defaultDropRateStaticTextColor;
    float[] rates;

    private void Awake() {
        // Outside the game scene the object turns itself off before any boxes are collected.
        if (!Scenes.isGameScene) {
            gameObject.SetActive(false);
            return;
        }
        
        potionRateBoxes = GetComponentsInChildren<PotionRateBox>();
        panels = GetComponentsInChildren<Image>();
        // The first box's colour is used as the default for every box when the normal colours are
        // restored.
        defaultPanelsColor = potionRateBoxes[0].image.color;
        defaultBgPanelColor = bgPanel.color;
        defaultDropRateStaticTextColor = dropRateStaticText.color;

        Toolbox.instance.perks.onLevelUpSpell += ShowCurrentLevelRates;
    }

    void OnEnable() {
        if (potionDropRateText != null) {
            potionDropRateText.text = Game.ConvertToString(Turtle.instance.potionFinalDropRate) + "%";
        }

        ShowCurrentLevelRates();
    }

    public void ShowCurrentLevelRates() {
        rates = PotionManager.GetPotionDropRates();
        UpdatePercentages();

        foreach (var box in potionRateBoxes) {
            box.image.color = defaultPanelsColor;
            box.percentageText.color = Color.white;
        }

        bgPanel.color = defaultBgPanelColor;
        dropRateStaticText.color = defaultDropRateStaticTextColor;
    }

    public void ShowNextLevelRates() {
        // tierOffset 1 asks for the rates one tier above the current one.
        rates = PotionManager.GetPotionDropRates(tierOffset: 1);
        UpdatePercentages();

        foreach (var box in potionRateBoxes) {
            box.image.color = new Color(0, 0.25f, 0);
            box.percentageText.color = Color.green;
        }

        bgPanel.color = new Color(0, 1, 0);
        dropRateStaticText.color = new Color(0.5f, 1, 0.5f);
    }

    private void UpdatePercentages() {
        int index = 0;
        foreach (var rateBox in potionRateBoxes) {
            // Boxes beyond the end of the rates array show 0.
            float rate = (index < rates.Length) ? rates[index] : 0;
            // "0.##" drops trailing zeros: 12.5 gives "12.5%", 3 gives "3%" and 0.333 gives
            // "0.33%".
            rateBox.percentageText.text = rate.ToString("0.##") + "%";
            rateBox.lvText.text = "Lv " + (index + 1);
            index++;
        }
    }
}
