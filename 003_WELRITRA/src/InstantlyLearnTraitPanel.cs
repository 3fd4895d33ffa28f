/*
 * Picker that applies a chosen trait at a chosen level to a character. Start creates one icon for
 * each trait value from 0 through LostSoul and hooks up the slider and the apply button. Clicking
 * an icon records its trait type, the slider sets the level shown on every icon, and the apply
 * button gives the selection to the character set by InstantlyLearnTrait.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InstantlyLearnTraitPanel : MonoBehaviour
{
    private int traitLevel = 1;

    public Slider slider;
    public Button button;
    public TraitIcon prefab;

    public Transform traitIconGroup;
    public Character character;
    public TMP_Text traitNameText;
    public TMP_Text traitLevelText;

    private List<TraitIcon> traitIcons = new List<TraitIcon>();
    private TraitType traitType;
    public void Open()
    {
        gameObject.SetActive(true);
    }

    void Start()
    {
        button.onClick.AddListener(ClickedBtn);
        slider.onValueChanged.AddListener(UpdateSlider);
        // Starts all labels at level 1, whatever the slider's initial value is.
        UpdateSlider(1);

        for (int i = 0; i < (int)TraitType.LostSoul + 1; i++)
        {
            TraitIcon icon = Instantiate(prefab, traitIconGroup);
            icon.Initialize(new Trait(i, 1));
            // The lambda captures the local declared inside the loop, so each listener gets its
            // own icon, not the last one.
            icon.button.onClick.AddListener(() => ClickedTraitIcon(icon));
            traitIcons.Add(icon);
        }
    }

    private void ClickedTraitIcon(TraitIcon ti)
    {
        traitType = ti.trait.traitType;
        traitNameText.text = "Trait:\n" + ti.trait.name;
    }

    private void UpdateSlider(float value)
    {
        // The cast truncates: a value of 2.7 would give level 2.
        traitLevel = (int)value;

        foreach (var icon in traitIcons)
        {
            icon.traitLevelText.text = traitLevel.ToString();
        }

        traitLevelText.text = "Level: " + traitLevel.ToString();
    }

    void ClickedBtn()
    {
        if (character == null)
        {
            MessageScript.instance.displayMessageDirectly("ERROR: No character selected");
            return;
        }

        // Nothing is applied until the selected type differs from None.
        if (traitType != TraitType.None)
        {
            character.learner.CheatInstantlyAddOrSetTrait(traitType, traitLevel);
            MessageScript.instance.displayMessageDirectly("<color=yellow>" + character.displayName + "</color> learned <color=#00ffff>" + traitType.ToString() + "</color> Lv " + traitLevel.ToString());
        }
    }
}
