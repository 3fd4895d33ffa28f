using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Panel for rebinding the shortcut keys. Each input field stands for one field of ShortcutKeys,
/// by position; the next key pressed while a field has focus becomes that binding and is saved.
/// </summary>
public class ShortcutKeysManager : UIPanel
{
    public ShortcutKeyInputField[] inputFields;
    public ShortcutKeyInputField lastFocusedInputField;
    public Action onChangedShortcutKeys;

    public bool isOpen => gameObject.activeSelf;

    static FieldInfo[] keyFields => typeof(ShortcutKeys).GetFields();

    void Awake()
    {
        inputFields = GetComponentsInChildren<ShortcutKeyInputField>(true);
        foreach (ShortcutKeyInputField inputField in inputFields)
        {
            inputField.Initialize(this);
        }
    }

    void OnEnable()
    {
        foreach (ShortcutKeyInputField inputField in inputFields)
        {
            inputField.keyCode = (KeyCode)keyFields[inputField.index].GetValue(SaveLoad.shortcutKeys);
            inputField.UpdateText();
        }
        UpdateWarningSigns();
    }

    void Update()
    {
        if (lastFocusedInputField == null)
        {
            return;
        }
        foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
        {
            if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode))
            {
                SetKey(lastFocusedInputField, keyCode);
                break;
            }
        }
    }

    void SetKey(ShortcutKeyInputField inputField, KeyCode keyCode)
    {
        inputField.keyCode = keyCode;
        keyFields[inputField.index].SetValue(SaveLoad.shortcutKeys, keyCode);
        inputField.UpdateText();
        UpdateWarningSigns();
        SaveLoad.SaveShortcutKeys();
        onChangedShortcutKeys?.Invoke();
    }

    /// <summary>
    /// A key bound to more than one field shows the warning sign on each of them.
    /// </summary>
    void UpdateWarningSigns()
    {
        foreach (ShortcutKeyInputField inputField in inputFields)
        {
            if (inputField.warningSign == null) continue;
            bool isDuplicate = false;
            foreach (ShortcutKeyInputField other in inputFields)
            {
                if (other != inputField && other.keyCode == inputField.keyCode)
                {
                    isDuplicate = true;
                }
            }
            inputField.warningSign.gameObject.SetActive(isDuplicate);
        }
    }

    /// <summary>
    /// The key bound to the ShortcutKeys field of that name (e.g. "interactKey").
    /// </summary>
    public string GetKeyString(string variableName)
    {
        FieldInfo field = typeof(ShortcutKeys).GetField(variableName);
        if (field == null)
        {
            Debug.LogError("ShortcutKeys has no field " + variableName);
            return "";
        }
        return GetKeyCodeString((KeyCode)field.GetValue(SaveLoad.shortcutKeys));
    }

    public string GetKeyCodeString(KeyCode? keyCode)
    {
        if (keyCode == null || keyCode == KeyCode.None)
        {
            return "";
        }
        return keyCode.Value.ToString();
    }

    public void ForceClose()
    {
        lastFocusedInputField = null;
        Close();
    }
}
