/*
 * Shows a warning popup whenever the selected locale is not officially supported. It listens for
 * locale changes from Start until it is destroyed. When the static flag is set, it also checks the
 * current locale at Start.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class ChangeLanguageWarningPanel : MonoBehaviour
{
    public static ChangeLanguageWarningPanel instance;
    public static bool showPopupOnStart;
    public GameObject prefab;
    GameObject popup;

    void OnApplicationQuit()
    {
        showPopupOnStart = false;
    }

    private void Start()
    {
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;

        if (showPopupOnStart)
        {
            OnLocaleChanged(LocalizationSettings.SelectedLocale);
        }
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
    }

    void OnLocaleChanged(Locale locale)
    {
        if (!Game.CheckIfIsOfficiallySupportedLanguage(locale.Identifier.Code))
        {
            // The popup is built once as a child at the panel's centre and is only reactivated
            // after that, so a second copy is never created.
            if (popup == null)
            {
                popup = Instantiate(prefab, transform);
                popup.transform.localPosition = Vector3.zero;
            }
            else
            {
                popup.SetActive(true);
            }
        }
    }
}
