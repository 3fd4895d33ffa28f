/*
 * One input field in the shortcut editor. Initialize must run first: it stores the manager,
 * derives index from the object's name and hooks focus events, so selecting the field sets it as
 * the manager's lastFocusedInputField and deselecting clears that. UpdateText shows keyCode as the
 * manager formats it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class ShortcutKeyInputField : MonoBehaviour
{
    public int index { get; private set; }
    public TMP_InputField inputField;
    public KeyCode? keyCode = KeyCode.None;
    public PopupScript warningSign;
    public TextMeshProUGUI nameText;
    private ShortcutKeysManager skm;

    public void Initialize(ShortcutKeysManager skm)
    {
        this.skm = skm;
        index = Game.GetIndex(name);

        inputField.onSelect.AddListener(OnSelect);
        inputField.onDeselect.AddListener(OnDeselect);
    }

    public void UpdateText()
    {
        this.inputField.text = skm.GetKeyCodeString(keyCode);
    }

    void OnSelect(string text)
    {
        skm.lastFocusedInputField = this;
    }

    void OnDeselect(string text)
    {
        skm.lastFocusedInputField = null;
    }
}
