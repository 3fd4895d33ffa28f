/*
 * Panel for renaming an entity. Open fills the input with the current name, the dice button
 * proposes a random name suited to the entity's kind, and the OK button or submitting the input
 * applies the name. Where the name is stored depends on whether the target is the local player, a
 * Dog or another entity, and the panel closes after each apply.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RenameSettlerPanel : MonoBehaviour
{
    public Button okButton, diceButton;
    public TextMeshProUGUI titleText;
    public TMP_InputField inputField;
    Entity characterToRename;

    public bool isOpen => gameObject.activeSelf;

    void Start()
    {
        okButton.onClick.AddListener(EditName);
        diceButton.onClick.AddListener(RandomizeName);
        inputField.onSubmit.AddListener((string a) => {
            EditName();
        });
    }

    public void Open(Entity c)
    {
        // A Character whose IsAlf is true gets dialog 72 instead, and the panel is not opened. The
        // dice button is still updated below for any Character.
        if (c is Character && (c as Character).IsAlf) {
            Dialog.displayDialog(72);
        }
        else
        {
            characterToRename = c;
            gameObject.SetActive(true);
            inputField.text = c.charName;
            inputField.ActivateInputField();
        }

        if (c is Character)
        {
            Character ch = c as Character;
            diceButton.gameObject.SetActive(ch.isSettler);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void RandomizeName()
    {
        if (characterToRename != null)
        {
            // Dog is tested before Character, so a Dog always gets an animal name.
            if (characterToRename is Dog)
            {
                inputField.text = CharacterManager.GenerateRandomAnimalName();
                return;
            }
            else if (characterToRename is Character)
            {
                Character ch = characterToRename as Character;

                if (ch.isBot)
                {
                    inputField.text = CharacterManager.GenerateRandomBotName();
                }
                else if (ch.isCreature)
                {
                    inputField.text = CharacterManager.GenerateRandomCreatureName();
                }
                else
                {
                    inputField.text = CharacterManager.generateRandomSettlerName(ch.isMale);
                }

                inputField.ActivateInputField();
            }
        }
    }

    void EditName()
    {
        if (characterToRename != null)
        {
            // The player's name is written to the save file name, the character, the Photon
            // nickname, PlayerPrefs and the menu's name text.
            if (characterToRename == Toolbox.instance.player.character)
            {
                Game.current.savefileName = characterToRename.charName = inputField.text;
                Photon.Pun.PhotonNetwork.NickName = inputField.text;
                PlayerPrefs.SetString("PlayerName", inputField.text);
                Toolbox.instance.menuPanelContainer.menuPanel.charPanel.nameText.text = inputField.text;
            }
            else if (characterToRename is Dog)
            {
                // Dog names are stored on Game.current as the cat or dog name, not on charName.
                if ((characterToRename as Dog).isCat)
                {
                    Game.current.catName = inputField.text;
                }
                else
                {
                    Game.current.dogName = inputField.text;
                }

                if (Toolbox.instance.characterManager.dogPanel.isOpen)
                {
                    Toolbox.instance.characterManager.dogPanel.Reselect();
                }
            }
            else
            {
                characterToRename.charName = inputField.text;
                Toolbox.instance.characterManager.saveCharacters();
            }

            MessageScript.instance.DisplayMessageWithKey("Renamed");
        }
        // The panel closes even when no target is set; in that case nothing is renamed and no
        // message shows.
        gameObject.SetActive(false);
    }
}
