using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Opens the link for the current language when the button on this object is clicked.
/// </summary>
public class OpenURLLocalized : MonoBehaviour
{
    public LocalizedString url;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(url.GetLocalizedString()));
    }
}
