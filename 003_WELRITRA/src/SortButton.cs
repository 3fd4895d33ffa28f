/*
 * Reorders the settler list, or for some sort types a bird manager's parrot list, by the field
 * chosen in sortType, then asks whichever panel is showing to rebuild its buttons. Each click
 * sorts in the current direction, turns the triangle to match and flips the direction, so repeated
 * clicks alternate. Most types replace the shared character list held by the character manager;
 * Name and Hunger instead sort parrots when the characters panel shows a bird type. Stat sorts by
 * the equipment effect matching the selected building's stat type.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SortButton : MonoBehaviour
{
    /// <summary>
    /// Direction used by the next click; Start makes Name begin ascending while every other type
    /// begins descending.
    /// </summary>
    private bool orderByDescending = true;

    //01/19/24 added equip + stat (for the scrapper)
    public enum SortType { Name, Hunger, Thirst, Happiness, Sleep, Status, Trait, Station, Power, Health, Stat, Equip }
    public SortType sortType;

    public Image triangle; //it will shift to the side regardless

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(Sort);

        if (sortType == SortType.Name) //name is initialized ascending
            orderByDescending = false;

        // The triangle stays hidden until the first click.
        triangle.gameObject.SetActive(false);
    }

    [Button]
    void AssignType()
    {
        // Editor button that casts the index Toolbox.getIndex derives from the object's name to
        // SortType, so that index must equal the wanted enum position.
        sortType = (SortType)Toolbox.getIndex(name);
    }

    /// <summary>
    /// Reads and writes the character manager's list, so assigning a sorted copy here replaces the
    /// list every other user of the manager sees.
    /// </summary>
    List<Character> characters
    {
        get
        {
            return Toolbox.instance.characterManager.characters;
        }
        set
        {
            Toolbox.instance.characterManager.characters = value;
        }
    }

    void Sort()
    {
        if(sortType == SortType.Name)
        {
            // When the panel shows a type that is neither None nor a bird, neither branch runs and
            // nothing is sorted, yet the refresh and direction flip still happen.
            if(Toolbox.instance.charactersPanel.currentCharacterType == CharacterType.None)
            {
                characters = orderByDescending ? characters.OrderByDescending(c => c.charName).ToList() : characters.OrderBy(c => c.charName).ToList();
            }
            else if (BirdManager.IsBird(Toolbox.instance.charactersPanel.currentCharacterType))
            {
                ParrotManager parrotManager = BirdManager.GetBirdManager(Toolbox.instance.charactersPanel.currentCharacterType);
                // Parrots sort by their index rather than by a name.
                parrotManager.SetParrots(orderByDescending ? parrotManager.parrots.OrderByDescending(p => p.index).ToList() : parrotManager.parrots.OrderBy(p => p.index).ToList());
            }
        }
        else if(sortType == SortType.Hunger)
        {
            if (Toolbox.instance.charactersPanel.currentCharacterType == CharacterType.None)
            {
                characters = orderByDescending ? characters.OrderByDescending(c => c.hunger).ToList() : characters.OrderBy(c => c.hunger).ToList();
            }
            else if (BirdManager.IsBird(Toolbox.instance.charactersPanel.currentCharacterType))
            {
                ParrotManager parrotManager = BirdManager.GetBirdManager(Toolbox.instance.charactersPanel.currentCharacterType);
                parrotManager.SetParrots(orderByDescending ? parrotManager.parrots.OrderByDescending(p => p.character.hunger).ToList() : parrotManager.parrots.OrderBy(p => p.character.hunger).ToList());
            }
        }
        else if(sortType == SortType.Thirst)
        {
            // From here on, each type sorts the settler list regardless of the panel's character
            // type.
            characters = orderByDescending ? characters.OrderByDescending(c => c.thirst).ToList() : characters.OrderBy(c => c.thirst).ToList();
        }
        else if(sortType == SortType.Happiness)
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.happiness).ToList() : characters.OrderBy(c => c.happiness).ToList();
        }
        else if(sortType == SortType.Health)
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.health).ToList() : characters.OrderBy(c => c.health).ToList();
        }
        else if(sortType == SortType.Sleep)
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.rest).ToList() : characters.OrderBy(c => c.rest).ToList();
        }
        else if (sortType == SortType.Trait)
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.firstTraitIndex).ToList() : characters.OrderBy(c => c.firstTraitIndex).ToList();
        }
        else if (sortType == SortType.Station)
        {
            // Station names compare as strings; OrderBy is stable, so settlers with equal keys
            // keep their previous relative order.
            characters = orderByDescending ? characters.OrderByDescending(c => c.assignedBuildingName).ToList() : characters.OrderBy(c => c.assignedBuildingName).ToList();
        }
        else if (sortType == SortType.Status)
        {
            // Sorts by the displayed status text, so the order is alphabetical by what the player
            // reads.
            characters = orderByDescending ? characters.OrderByDescending(c => c.getStateDisplayString()).ToList() : characters.OrderBy(c => c.getStateDisplayString()).ToList();
        }
        else if (sortType == SortType.Power)
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.electricity).ToList() : characters.OrderBy(c => c.electricity).ToList();
        }
        else if(sortType == SortType.Stat && BuildingManager.instance.selectedBuilding != null)
        {
            switch(BuildingManager.instance.selectedBuilding.data.statData.statType)
            {
                case StatType.Diving: 
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.diving).ToList() : characters.OrderBy(c => c.equipEffects.diving).ToList();
                    break;
                case StatType.Looting:
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.looting).ToList() : characters.OrderBy(c => c.equipEffects.looting).ToList();
                    break;
                case StatType.Defense:
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.defense).ToList() : characters.OrderBy(c => c.equipEffects.defense).ToList();
                    break;
                case StatType.Magic:
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.magic).ToList() : characters.OrderBy(c => c.equipEffects.magic).ToList();
                    break;
                case StatType.Cooking:
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.cooking).ToList() : characters.OrderBy(c => c.equipEffects.cooking).ToList();
                    break;
                case StatType.Ranching:
                    characters = orderByDescending ? characters.OrderByDescending(c => c.equipEffects.ranching).ToList() : characters.OrderBy(c => c.equipEffects.ranching).ToList();
                    break;
            }
        }
        else if(sortType == SortType.Equip) //10/01/2024 sorts via first equiptype
        {
            characters = orderByDescending ? characters.OrderByDescending(c => c.firstEquipType).ToList() : characters.OrderBy(c => c.firstEquipType).ToList();
        }

        // Only one panel is refreshed: the priorities overview when it is open, otherwise the
        // boathouse panel in that scene, otherwise the main characters panel.
        if (Toolbox.instance.settlerPrioritiesOverview != null && Toolbox.instance.settlerPrioritiesOverview.isOpen)
        {
            Toolbox.instance.settlerPrioritiesOverview.Open(); //this calls Populate
        }
        else if (Scenes.isBoathouseScene)
        {
            Boathouse.instance.uiManager.charactersPanel.RefreshCharacterButtons();
        }
        else
        { 
            Toolbox.instance.charactersPanel.RefreshCharacterButtons(); 
        }
        // UpdateUI runs before the flip, so the triangle shows the direction just applied: 90
        // degrees for descending, -90 for ascending.
        UpdateUI();
        orderByDescending = !orderByDescending;
    }

    void UpdateUI()
    {
        triangle.transform.localEulerAngles = new Vector3(0, 0, orderByDescending ? 90 : -90) ;

        Toolbox.instance.uiManager.OnlyShowThisTriangle(this);
    }

}
