/*
 * Registers this object's input field with the shared InputFieldManager at Start; Reset pre-fills
 * the field in the editor.
 */
using TMPro;
using UnityEngine;

public class AddInputFieldToManager : MonoBehaviour
{
    public TMP_InputField tmpInputField;

    private void Reset()
    {
        tmpInputField = GetComponent<TMP_InputField>();
    }

    private void Start()
    {
        InputFieldManager.instance.AddInputField(tmpInputField);
    }
}
