using System;
using System.Collections.Generic;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Fireworks result panel. GainHappiness raises the happiness of the least happy characters by an
/// amount scaled by fireworks effectiveness and lists each change. Its buttons relaunch from the
/// last selected launcher or hide the popup.
/// </summary>
public class FireworksPanel : MonoBehaviour
{
    public TextMeshProUGUI body;
    public TextMeshProUGUI happinessGainedText;
    public RectTransform rectTransform;
    public Button launchAgainBtn,closeBtn;
    public GameObject popup;
    public LocalizedString bodyTextReference;
    string originalBodyText = "";

    private void Start()
    {
        launchAgainBtn.onClick.AddListener(ClickedLaunchAgain);
        closeBtn.onClick.AddListener(Close);
    }

    private void ClickedLaunchAgain()
    {
        Fireworks.instance.LaunchFireworkFromLastSelectedLauncher();
    }

    void Close()
    {
        popup.SetActive(false);
    }

    public void Open()
    {
        popup.transform.localScale = Vector3.zero;
        popup.SetActive(true);
    }

    [Button()]
    public void GainHappiness()
    {
        // The localized template is fetched once and reused; it holds a [happiness] placeholder
        // that is replaced below.
        if (originalBodyText == "")
        {
            originalBodyText = bodyTextReference.GetLocalizedString();
        }

        //Sort characters by LOWEST happiness
        List<Character> characters = new List<Character>(Toolbox.instance.characterManager.characters);
        characters.Sort((p1, p2) => p1.happiness.CompareTo(p2.happiness));

        int fireworksEffectiveness = Fireworks.instance.fireworksEffectiveness;
        // Both values scale by the effectiveness percentage: at 50, with maxPeople 10 and
        // happinessGained 20, up to 5 people gain 10 each.
        int maxPeopleAffected = Mathf.RoundToInt((fireworksEffectiveness / 100f) * Fireworks.instance.maxPeople);
        int happinessGained = Mathf.RoundToInt((fireworksEffectiveness / 100f) * Fireworks.instance.happinessGained);

        // Integer Random.Range excludes its upper bound, so with a maximum of 5 this picks 2 to 5.
        // The checks below keep at least 1 person and 1 point.
        int peopleAffected = UnityEngine.Random.Range(maxPeopleAffected / 2, maxPeopleAffected + 1);
        if (peopleAffected < 1)
        {
            peopleAffected = 1;
        }
        if (happinessGained < 1)
        {
            happinessGained = 1;
        }

        int count = 0;
        body.text = originalBodyText.Replace("[happiness]", happinessGained.ToString());
        happinessGainedText.text = "";

        if (characters.Count == 0)
        {
            body.text = "";
        }

        // The list is sorted ascending, so the first peopleAffected characters are the least
        // happy; each line shows the old and new happiness.
        foreach (Character character in characters)
        {
            character.happiness += happinessGained;
            
            happinessGainedText.text += character.displayName + ": " + (character.happiness-happinessGained).ToString("F0") + " -> " + character.happiness.ToString("F0") + " " + Item.GetSprite(ItemType.Happiness) + "\n";

            count++;
            if (count >= peopleAffected)
            {
                break;
            }
        }

        // Rebuilds the layout immediately so the panel sizes to the new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
