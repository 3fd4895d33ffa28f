/*
 * Test harness for the dialog system. Awake publishes this object and the toolbox as singletons,
 * selects the toolbox's boat, initializes the dialog and hooks up the three buttons. Start names
 * the selected character and marks it as the one being kicked. The input field shows a dialog by
 * its number, and Next shows the one after. Inspector buttons copy a block of amountToPrintAtOnce
 * dialogs, starting at index, to the clipboard, either as localization keys or as English text.
 * Another button moves to the next block.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TestDialog : MonoBehaviour
{
    public static TestDialog instance;
    public InputField inputField;
    public int index = 14;
    public int amountToPrintAtOnce = 10;
    public Button nextDialogButton;
    public Button nextLanguageButton;
    public Button button;
    public Dialog dialog;
    public Toolbox toolbox;
    public TMP_Text dialogIndexText;
    

    [Header("StringTable Test")]
    [TextArea(3,40)]
    public string stringToCopy;
    
    [Header("Dialog5Test")]
    public int humanCount;
    void Awake()
    {
        instance = this;
        // Toolbox.instance and its selected boat are set before dialog.Initialize runs on the next
        // line.
        Toolbox.instance = toolbox;
        Toolbox.instance.boatManager.selectedBoat = toolbox.GetComponent<Boat>();
        dialog.Initialize();
        button.onClick.AddListener(ClickedBtn);
        nextDialogButton.onClick.AddListener(ClickedNextBtn);
        nextLanguageButton.onClick.AddListener(ClickedNextLanguageBtn);
    }

    void Start()
    {
        CharacterManager.instance.selectedCharacter.charName = "Alf";
        Dialog.instance.characterBeingKicked = CharacterManager.instance.selectedCharacter;
        
    }

    void Update()
    {
        dialogIndexText.text = dialog.index.ToString() ?? "";
    }

    void ClickedNextBtn()
    {
        // int.Parse throws on empty or non-numeric input.
        int i = int.Parse(inputField.text);
        i++;
        // Writes the incremented number back, because ClickedBtn parses the field again. For
        // example, 14 becomes 15 and dialog 15 is shown.
        inputField.text = i.ToString() ?? "";
        ClickedBtn();
    }

    void ClickedBtn()
    {
        int i = int.Parse(inputField.text);
        Dialog.instance.Display(i);
    }

    public void TestReallyLongString()
    {
        string longString =
            "This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.This is a really long dialogue.";
        Dialog.instance.Display(longString,"Okay");
    }

    [Button]
    void CopyEntryKeys()
    {
        stringToCopy = "";
        // Covers index up to index + amountToPrintAtOnce − 1; with the defaults, that is dialogs
        // 14 to 23.
        for (int i = index; i < index + amountToPrintAtOnce; i++)
        {
            if (Dialog.instance)
            {
                Dialog.instance.Display(i);
                stringToCopy += $"dialog{i}_msg\ndialog{i}_btnText1\n";
                // Display has already run, so btnText2 reflects dialog i; the second-button key is
                // added only when that button has text.
                if (Dialog.instance.btnText2.text != "")
                {
                    stringToCopy += $"dialog{i}_btnText2\n";
                }
            }
            else
            {
                // Without a Dialog instance, only the message keys are listed.
                stringToCopy += $"dialog{i}_msg\n";
                Debug.Log("Dialog.instance is null so btnText1 and btnText2 will not be printed");
            }
        }

        GUIUtility.systemCopyBuffer = stringToCopy;
    }

    [Button]
    void CopyEnglishDialogs()
    {
        stringToCopy = "";
        for (int i = index; i < index + amountToPrintAtOnce; i++)
        {
            Dialog.instance.Display(i);

            // Line breaks inside a message become <br>, so each message stays on one clipboard
            // line.
            stringToCopy += Dialog.instance.msg.Replace("\n","<br>") + "\n" + Dialog.instance.btnText1.text + "\n";

            if (Dialog.instance.btnText2.text != "")
            {
                stringToCopy += Dialog.instance.btnText2.text + "\n";
            }
        }

        GUIUtility.systemCopyBuffer = stringToCopy;
    }

    [Button]
    void IncreaseIndexBy10()
    {
        // Moves to the next block; for example, 14 with a block size of 10 becomes 24.
        index += amountToPrintAtOnce;
    }

    public void ClickedNextLanguageBtn()
    {
        LocalizationManager.ChangeToNextLanguage();
    }
}
