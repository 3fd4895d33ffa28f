/*
 * Keeps the OpenURL component's url in step with the language, setting it in Start and again on
 * each locale change from OpenURL.GetDiscordOrQQurl.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

[RequireComponent(typeof(OpenURL))]
public class DiscordQQButton : MonoBehaviour
{
    private void Start()
    {
        LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
        OnSelectedLocaleChanged(LocalizationSettings.SelectedLocale);
    }

    private void OnSelectedLocaleChanged(Locale locale)
    {
        GetComponent<OpenURL>().url = OpenURL.GetDiscordOrQQurl;
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so it no longer calls into a destroyed object.
        LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
    }
}
