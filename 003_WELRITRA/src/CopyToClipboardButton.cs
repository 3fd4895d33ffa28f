using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class CopyToClipboardButton : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void CopyToClipboard(string text);

    [DllImport("__Internal")]
    private static extern void CopyToClipboardMobile(string text);

    public string stringToCopy = "";

    // Start is called before the first frame update
    void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { CopyText(); });
    }

    public void CopyText()
    {
#if UNITY_WEBGL&&!UNITY_EDITOR
        CopyToClipboardMobile(stringToCopy);
#endif
    }
}
