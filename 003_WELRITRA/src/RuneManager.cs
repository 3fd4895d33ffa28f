/*
 * Colours rune buildings for potion buffs. ManualStart runs after BuffManager has loaded its
 * buffs: it gives the colour and remaining time of the i-th potion buff to the i-th rune, and logs
 * a warning for buffs beyond the rune count. SetThisRuneColor colours a chosen rune, or the first
 * rune still in its default colour when the chosen one is already coloured.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;

public class RuneManager : MonoBehaviour
{
    public static RuneManager instance;

    public void ManualStart()
    {
        instance = this;
        List<Buff> buffs = new List<Buff>();
        foreach (var buff in Toolbox.instance.buffManager.currentBuffs)
        {
            // Only potion buffs take runes, which matches the count BuffIcon checks against the
            // number of runes.
            if (!buff.isFromWizardSkill)
                buffs.Add(buff);
        }

        int i = 0;
        foreach (var buff in buffs)
        {
            if(i < Toolbox.instance.buildingManager.runes.Count)
            {
                Toolbox.instance.buildingManager.runes[i].GetComponentInChildren<SetRuneColor>().SetColor(buff.data.color, buff.durationLeft);
            } else
            {
                Debug.LogWarning("Buff[" + i + "] did not find a rune to set color\nOnly " + Toolbox.instance.buildingManager.runes.Count + " runes found.");
            }
            i++;
        }
    }
    
    public void SetThisRuneColor(BuildingScript preferredBuilding, Color runeColor,  float durationToAdd)
    {
        SetRuneColor preferredRune = preferredBuilding.GetComponentInChildren<SetRuneColor>();
        // If neither the preferred rune nor any other rune is in its default colour, no rune
        // changes.
        if(preferredRune.isDefaultColor)
        {
            preferredRune.SetColor(runeColor, durationToAdd);
        } else
        {
            // If the preferred rune is already coloured, the first default-coloured rune gets the
            // colour.
            foreach (var building in Toolbox.instance.buildingManager.runes)
            {
                SetRuneColor rune = building.GetComponentInChildren<SetRuneColor>();
                if (rune.isDefaultColor)
                {
                    rune.SetColor(runeColor, durationToAdd);
                    break;
                }
            }
        }       
    }
}
