/*
 * Drives one notification banner, which is either a red settler warning or a black guidebook tip
 * depending on its index. Indexes 1000 to 1005 are fixed warnings: hungry, thirsty, unhappy,
 * homeless, tired and a heavy air engine. Other indexes show a guidebook entry as a tip. open
 * fills the text and tooltip and picks the colour and buttons. Clicking the banner opens help,
 * Inspect jumps to an affected settler or building, and close hides the banner and drops its index
 * from the game's active tip list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    /// <summary>
    /// The value is -1 until open is called, and every other method branches on it.
    /// </summary>
    public int index = -1;

    public TextMeshProUGUI text;
    public PopupScript popupScript;
    public Button image;
    public Button closeButton;
    public Button inspectButton;
    public Color warningColor = Color.red;
    public Color defaultColor = Color.black;

    public Animator exclamationMark;

    public void open(int index, int count)
    {
        this.index = index;
        // The singular label is used only for exactly one, so zero reads as "0 Settlers".
        string settlers = count == 1 ? LoadGeneralStrings.GetKey("Settler") : LoadGeneralStrings.GetKey("Settlers");
        if (index == 1000)
        {
            text.text = count.ToString() + " " + settlers + " " + LoadMessageStrings.GetKey("hungry") + " " + Item.GetSprite(ItemType.Ration);
            popupScript.body = LoadMessageStrings.GetKey("Research and build cookhouses to feed them.");
        }
        else if (index == 1001)
        {
            text.text = count.ToString() + " " + settlers + " " + LoadMessageStrings.GetKey("thirsty") + " " + Item.GetSprite(ItemType.Water);
            popupScript.body = LoadMessageStrings.GetKey("Research and build a Water Tank and fill it with water.");
        }
        else if (index == 1002)
        {
            text.text = count.ToString() + " " + settlers + " " + LoadMessageStrings.GetKey("unhappy");
            popupScript.body = LoadMessageStrings.GetKey("ChurchesBarsAndDanceFloorsProvideRecreation");
        }
        else if (index == 1003)
        {
            text.text = count.ToString() + " " + settlers + " " + LoadMessageStrings.GetKey("homeless");
            popupScript.body = LoadMessageStrings.GetKey("Homeless people lose happiness regularly.<br>Build enough houses for them.");
        }
        else if (index == 1004)
        {
            text.text = count.ToString() + " " + settlers + " " + LoadMessageStrings.GetKey("tired") + " " + Item.GetSprite(ItemType.Sleep);
            // Island 7 gets a message naming the Bench building instead of homes.
            if (Game.current.currentIsland == 7)
            {
                popupScript.body = string.Format(LoadMessageStrings.GetKey("Tired fishermen need to rest.<br>Build {0} for them."), BuildingManager.instance.GetBuildingData(BuildingType.Bench).displayName);
            }
            else
            {
                popupScript.body = LoadMessageStrings.GetKey("Tired people need to rest.<br>Build homes for them.");
            }
        }
        else if (index == 1005)
        {
            text.text = LoadMessageStrings.GetKey("Air Engine is heavy");
            popupScript.body = LoadMessageStrings.GetKey("AirEngineUnderStress");
        }
        else
        {
            text.text = LoadMessageStrings.GetKey("Tip") + ": " + LoadGuidebookStrings.GetTitle(index);
            popupScript.body = LoadGuidebookStrings.GetTooltip(index);
            // Tips are recorded as active so close can remove them again; a tip restored from the
            // save is already recorded.
            if (!Game.current.guidebookActiveIndexes.Contains(index))
                Game.current.guidebookActiveIndexes.Add(index);
        }

        // Warnings get no close button and can only be inspected. Tips get the close button and
        // the exclamation mark instead.
        if (index >= 1000) // red warnings
        {
            // ColorBlock is a struct, so it is copied, edited and assigned back for the new colour
            // to take effect.
            ColorBlock colors = image.colors;
            colors.normalColor = warningColor;
            image.colors = colors;
            exclamationMark.enabled = false;
            closeButton.gameObject.SetActive(false);
            inspectButton.gameObject.SetActive(true);
        }
        else // black alerts
        {
            ColorBlock colors = image.colors;
            colors.normalColor = defaultColor;
            image.colors = colors;
            exclamationMark.enabled = true;
            closeButton.gameObject.SetActive(true);
            inspectButton.gameObject.SetActive(false);
        }


        // The banner is activated last, after its text, colours and buttons are set.
        gameObject.SetActive(true);
    }

    public void ClickedNotification()
    {
        // A tip opens its own guidebook entry and dismisses itself. The hunger and thirst warnings
        // open fixed guidebook pages and stay up, and the other warnings do nothing on click.
        if (index < 1000)
        {
            Toolbox.instance.guidebook.Display(index);
            close();
        }
        else if (index == 1000)
        {
            Toolbox.instance.guidebook.Display(5);
        }
        else if (index == 1001)
        {
            Toolbox.instance.guidebook.Display(7);
        }
    }

    public void Inspect()
    {
        // Each case selects the first matching character in list order and returns. If nothing
        // matches, nothing is selected.
        if (index == 1000)
        {
            foreach (Character c in Toolbox.instance.characterManager.characters)
            {
                if (c.isHuman && c.isHungry)
                {
                    Toolbox.instance.characterManager.selectCharacter(c, true);
                    return;
                }
            }
        }
        else if (index == 1001)
        {
            foreach (Character c in Toolbox.instance.characterManager.characters)
            {
                if (c.isHuman && c.isThirsty)
                {
                    Toolbox.instance.characterManager.selectCharacter(c, true);
                    return;
                }
            }
        }
        else if (index == 1002)
        {
            foreach (Character c in Toolbox.instance.characterManager.characters)
            {
                if (c.isHuman && c.isUnhappy)
                {
                    Toolbox.instance.characterManager.selectCharacter(c, true);
                    return;
                }
            }
        }
        else if (index == 1003)
        {
            foreach (Character c in Toolbox.instance.characterManager.characters)
            {
                // Homelessness is checked without the isHuman or isSettler filter used by the
                // other cases.
                if (c.isHomeless)
                {
                    Toolbox.instance.characterManager.selectCharacter(c, true);
                    return;
                }
            }
        }
        else if (index == 1004)
        {
            foreach (Character c in Toolbox.instance.characterManager.characters)
            {
                if (c.isSettler && c.isSleepy)
                {
                    Toolbox.instance.characterManager.selectCharacter(c, true);
                    return;
                }
            }
        }
        else if (index == 1005)
        {
            // The air engine warning selects the engine building rather than a character.
            BuildingManager.instance.SelectBuilding(Air.instance.airEngineBuilding);
        }
    }

    public void close()
    {
        // Removing the index means it is no longer recorded as active. SetAsLastSibling moves the
        // banner to the end of its parent's child order.
        gameObject.SetActive(false);
        Game.current.guidebookActiveIndexes.Remove(index);
        transform.SetAsLastSibling();
    }
}
