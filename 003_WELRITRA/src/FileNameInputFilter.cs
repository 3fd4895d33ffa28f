/*
 * Restricts a TextMeshPro input field to letters, digits, underscores and hyphens by installing
 * ValidateChar as its per-character validator in Awake. Returning '\0' from the validator drops
 * the typed character. Reset fills inputField from the same GameObject.
 */
using UnityEngine;
using TMPro;

// Filter only allows letters, numbers, underscores, and hyphens for file names
public class FileNameInputFilter : MonoBehaviour
{
    public TMP_InputField inputField;

    void Reset() => inputField = GetComponent<TMP_InputField>();

    void Awake()
    {
        inputField.onValidateInput = ValidateChar;
    }

    private char ValidateChar(string text, int charIndex, char addedChar)
    {
        // Allow letters and numbers
        if (char.IsLetterOrDigit(addedChar))
            return addedChar;

        // Allow underscore
        if (addedChar == '_')
            return addedChar;

        // Allow dash
        if (addedChar == '-')
            return addedChar;

        // Reject everything else
        return '\0'; // Rejected character
    }
}
