/*
 * Fills one rest slot of the building shown in the info panel. The slot's index comes from its
 * object name. Each Update labels the slot as available or locked from whether the building's
 * matching stand spot is active. If a character sits at that index, it shows their name, the rest
 * gain rate and a bar for whichever need the character is currently gaining. Clicking selects that
 * character, or the character on the way if none is shown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RestPanel : MonoBehaviour
{
    public TextMeshProUGUI settlerNameText, restGainRateText;
    public Image bg, icon;
    public BarScript barScript;
    int index;
    [Header("Auto assigned")]
    public bool isShowingCharacter = false;
    public Character characterComing;

    List<Character> characters
    {
        // Both properties re-read infoPanel.building on each access, so the slot follows whichever
        // building the info panel currently shows.
        get { return Toolbox.instance.infoPanel.building.characters; }
    }
    BuildingScript bs
    {
        get { return Toolbox.instance.infoPanel.building; }
    }
    public Color defaultColor, lockedColor;

    void Start()
    {
        index = Toolbox.getIndex(name);
        GetComponent<Button>().onClick.AddListener(ClickedPanel);
    }

    void Update()
    {
        // An active stand spot at this index marks the slot as unlocked; the label may be replaced
        // below by a character's name.
        if (bs.standHere[index].gameObject.activeInHierarchy)
        {
            settlerNameText.text = LoadMessageStrings.GetKey("Available Spot");
            bg.color = defaultColor;
        }
        else
        {
            settlerNameText.text = LoadMessageStrings.GetKey("Upgrade to unlock");
            bg.color = lockedColor;
        }
        // The slot is occupied when the building's character list reaches this index.
        if (characters.Count > index)
        {
            settlerNameText.text = characters[index].displayName;
            if (Toolbox.instance.infoPanel.building.restPerSec > 0)
            {
                // A positive rate is shown only while the building is Working, otherwise "+0/s"; a
                // rate of zero or below leaves the text empty.
                if (Toolbox.instance.infoPanel.building.state == BuildingScript.BuildingState.Working)
                    restGainRateText.text = "+" + Game.ConvertToString(Toolbox.instance.infoPanel.building.restPerSec, true) + "/s";
                else
                    restGainRateText.text = "+0/s";
            }
            else
                restGainRateText.text = "";
            ToggleSettlerInfoUI(true);
            // The first matching state wins, in the order rest, hunger, thirst, happiness, health
            // and power. Power is measured against BotLifetime instead of 100.
            if (characters[index].isResting)
                barScript.setValues(characters[index].rest, 100);
            else if (characters[index].isGainingHunger || characters[index].isEating)
                barScript.setValues(characters[index].hunger, 100);
            else if (characters[index].isGainingThirst || characters[index].isDrinking)
                barScript.setValues(characters[index].thirst, 100);
            else if (characters[index].isGainingHappiness)
                barScript.setValues(characters[index].happiness, 100);
            else if (characters[index].isGainingHealth)
                barScript.setValues(characters[index].health, 100);
            else if (characters[index].isGainingPower)
                barScript.setValues(characters[index].electricity, ResearchManager.BotLifetime);
            else
                ToggleSettlerInfoUI(false);
            // The icon shows the stat this building restores.
            icon.sprite = bs.data.statRestored.icon;
        }
        else
            ToggleSettlerInfoUI(false);
    }

    void ClickedPanel()
    {
        // isShowingCharacter is false when the occupant matches none of the states above, so a
        // click then falls through to characterComing.
        if(isShowingCharacter)
            Toolbox.instance.characterManager.selectCharacter(characters[index], true);
        else if (characterComing != null)
            Toolbox.instance.characterManager.selectCharacter(characterComing, true);
    }

    void ToggleSettlerInfoUI(bool isActive)
    {
        isShowingCharacter = isActive;
        icon.enabled = isActive;
        barScript.gameObject.SetActive(isActive);
        restGainRateText.gameObject.SetActive(isActive);
    }

    public void SetActiveSelf(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }
}
