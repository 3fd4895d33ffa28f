/*
 * Shows the key bound to the shortcut named in variableName, and refreshes it each time the
 * shortcut manager reports a change.
 */
using UnityEngine;

public class ShortcutKeyText : MonoBehaviour
{
    // パラメータのvariableNameを設定してください。
    [Tooltip("Go to ShortcutKeysManager.cs to get the variable name. (e.g. interactKey)")]
    public string variableName;

    TMPro.TextMeshProUGUI text;
    void Start()
    {
        text = GetComponent<TMPro.TextMeshProUGUI>();
        var shortcutKeysManager = CanvasGlobal.instance.shortcutKeysManager;
        // The handler is added here and never removed.
        shortcutKeysManager.onChangedShortcutKeys += UpdateKey;
        UpdateKey();
    }

    string originalBody = "";
    // 内部的に呼びたいときにこちらを使う
    public void UpdateKey()
    {
        // An empty name leaves the text as authored.
        if (variableName != "")
        {
            text.text = CanvasGlobal.instance.shortcutKeysManager.GetKeyString(variableName);
            var ps = GetComponentInParent<PopupScript>();
            // The parent popup's body is stored only once, the first time it is found.
            if (ps != null && originalBody == "")
                originalBody = ps.body;
        }
    }
}
