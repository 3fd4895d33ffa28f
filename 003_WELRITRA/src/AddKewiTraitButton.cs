/*
 * Sends the player from a kewi's trait UI to the School's trait picker. Start wires the click
 * handler, and other code calls UpdateActiveSelf with the selected parrot to show or hide the
 * button. A click opens the kewi panel, takes the character from whichever source is assigned,
 * selects it in the school panel and then clicks that panel's add-trait button in code.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddKewiTraitButton : MonoBehaviour
{
    public Button button;

    [Header("Must assign either one of the following")]
    [Tooltip("Assign if player is adding a trait through the ParrotPanel that opens from selecting a kewi")]
    public EntityPanel charPanel;

    [Tooltip("Assign if player is adding trait through the CharacterButton from 'C' panel")]
    public CharacterButton characterButton;

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(ClickedAddTraitButton);
    }

    public void UpdateActiveSelf(Parrot parrot)
    {
        if(parrot == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // Visible only while the character may still learn traits and has a free slot; for
        // example, with maxTraitCount 3 and 3 traits already learned, the button hides.
        gameObject.SetActive(parrot.character.canLearnNewTraitsAndLevelThemUp && parrot.traitEffects.traits.Count < parrot.traitEffects.maxTraitCount);
    }


    private void ClickedAddTraitButton()
    {
        if(!Main.instance.gameData.hasKewiTraits)
        {
            ObjectPool.createTextWithKey("Coming soon.");
            return;
        }

        // The kewi panel is opened first; the character is then selected in the school panel and
        // its add-trait button is clicked in code.
        School.instance.OpenKewiPanel();

        Character character = null;

        // If both sources are assigned, charPanel wins and characterButton is ignored.
        if(charPanel != null)
        {
            character = charPanel.entity.GetComponent<Character>();
        }
        else if (characterButton != null)
        {
            character = characterButton.character;
        }
        else
        {
            Debug.LogError(@"AddKewiTraitButton.cs: both charPanel and characterButton are null. This should never happen. Did you forget to assign either?");
            return;
        }

        School.instance.schoolPanel.SelectCharacter(character);
        School.instance.schoolPanel.selectedSchoolCharacterPanel.addTraitButton.onClick.Invoke();
    }
}
