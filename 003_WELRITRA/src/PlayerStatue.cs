/*
 * Mirrors the player's saved look on a statue. It shows the character matching
 * Game.current.gender, applies the saved accessory and appearance, then makes the hats and hair
 * shiny. When a character selection exists, it also refreshes whenever that selection confirms a
 * change.
 */
using UnityEngine;

public class PlayerStatue : MonoBehaviour
{

    public Character maleCharacter;
    public Character femaleCharacter;
    // Use this for initialization
    void Start()
    {
        if (Toolbox.instance.accessorySelection != null)
        {
            Toolbox.instance.accessorySelection.characterSelection.onChangedCharacterConfirmed += UpdateStatueVisuals;
        }

        UpdateStatueVisuals();
    }

    public void UpdateStatueVisuals()
    {
        maleCharacter.gameObject.SetActive(Game.current.gender == PlayerGender.Male);
        femaleCharacter.gameObject.SetActive(Game.current.gender == PlayerGender.Female);

        //get active character
        Character c;
        // Any gender other than Male drives the female character.
        if (Game.current.gender == PlayerGender.Male)
        {
            c = maleCharacter;
        }
        else
        {
            c = femaleCharacter;
        }

        c.accessoryManager.SetAccessoryPublic(Game.current.playerAccessory);
        c.LoadAppearance(true);

        c.accessoryManager.MakeAllHatsShiny();
        c.playerSkin.SetHairShiny();
    }

    private void OnDestroy()
    {
        // Checks Toolbox.instance first because it may already be gone when the statue is
        // destroyed.
        if (Toolbox.instance && Toolbox.instance.accessorySelection != null)
        {
            Toolbox.instance.accessorySelection.characterSelection.onChangedCharacterConfirmed -= UpdateStatueVisuals;
        }
    }
}
