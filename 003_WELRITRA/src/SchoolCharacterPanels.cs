/*
 * Rebuilds the list of character rows in the school panel. With the parrot type selected it lists
 * every parrot's character. Otherwise it lists characters that can learn traits and live on the
 * selected school's island. The group's child count is set to match using the prefab, and the rows
 * are re-read and given one character each, in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SchoolCharacterPanels : MonoBehaviour
{
    public SchoolPanel schoolPanel;
    public Transform schoolCharacterPanelsGroup;
    public SchoolCharacterPanel[] schoolCharacterPanels;
    CharacterManager characterManager;
    public GameObject schoolCharacterPanelPrefab;

    private void Reset()
    {
        schoolCharacterPanelsGroup = transform;
    }

    public void RefreshCharacters()
    {
        characterManager = CharacterManager.instance;
        // Falls back to the Toolbox's manager when the singleton has not been set.
        if (characterManager == null) characterManager = Toolbox.instance.characterManager;

        List<Character> characters = new List<Character>();
        if (schoolPanel.selectedCharacterType == CharacterType.Parrot)
        {
            foreach (Parrot parrot in BirdManager.GetBirdManager(CharacterType.Parrot).parrots)
            {
                characters.Add(parrot.character);
            }
        } else
        {
            foreach (Character c in characterManager.characters)
            {
                if (c.canLearnNewTraitsAndLevelThemUp && c.island == schoolPanel.selectedSchool.island)
                    characters.Add(c);
            }
        }

        Toolbox.SetChildCount(schoolCharacterPanelsGroup, characters.Count, schoolCharacterPanelPrefab);

        // Rows are re-read after resizing and paired with characters by position, so there must be
        // at least as many rows as characters.
        schoolCharacterPanels = schoolCharacterPanelsGroup.GetComponentsInChildren<SchoolCharacterPanel>();

        for (int i = 0; i < characters.Count; i++)
        {
            this.schoolCharacterPanels[i].SetCharacter(characters[i]);
        }
    }
}
