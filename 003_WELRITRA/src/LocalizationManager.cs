/*
 * Applies the saved locale once Unity Localization has finished initializing, saves the index of
 * each later locale change, and can step to the next locale. Start subscribes before setting the
 * locale, but ableToSaveSettings stays false until the startup loop ends, so the startup change is
 * not written back to the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class LocalizationManager : MonoBehaviour
{
    bool ableToSaveSettings;
    public bool printDebugs;
    IEnumerator Start()
    {
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
        bool hasSetLocale = false;
        // Polls once per frame until the locale is set. It is skipped entirely when the saved
        // index is negative or on WebGL, and an index past the end is reset to 0 before use.
        while (SaveLoad.settings.selectedLocaleIndex >= 0 && hasSetLocale == false && Game.isWebGL() == false)
        {

            if (LocalizationSettings.InitializationOperation.IsDone)
            {
                if (printDebugs && Application.isEditor) print(LocalizationSettings.AvailableLocales.Locales.Count.ToString() + " Localizations Loaded! Setting to[" + SaveLoad.settings.selectedLocaleIndex.ToString() + "]");
                if (SaveLoad.settings.selectedLocaleIndex >= LocalizationSettings.AvailableLocales.Locales.Count)
                {
                    if (printDebugs && Application.isEditor) Debug.LogError("Selected locale[" + SaveLoad.settings.selectedLocaleIndex.ToString() + "] is >= availableLocaleCount (" + LocalizationSettings.AvailableLocales.Locales.Count.ToString() + "), RESETTING TO ZERO");

                    SaveLoad.settings.selectedLocaleIndex = 0;

                }


                LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[SaveLoad.settings.selectedLocaleIndex];
                hasSetLocale = true;
            }
            yield return null;

        }
        ableToSaveSettings = true;

    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
    }

    /// <summary>
    /// Finds the index of the selected locale and saves it, once saving is allowed. In the game
    /// scene it also opens the language-changed popup one frame later.
    /// </summary>
    private void OnLocaleChanged(UnityEngine.Localization.Locale locale)
    {

        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            if (LocalizationSettings.SelectedLocale == LocalizationSettings.AvailableLocales.Locales[i])
            {
                if (printDebugs && Application.isEditor) print("Locale changed to[" + i.ToString() + "]:" + locale.LocaleName);
                if (ableToSaveSettings)
                {
                    SaveLoad.settings.selectedLocaleIndex = i;

                    SaveLoad.saveSettings();
                }


                if (Scenes.isGameScene)
                {
                    StartCoroutine(ShowPopupAfterOneFrameCR());

                }
                break;
            }
        }
    }
    IEnumerator ShowPopupAfterOneFrameCR()
    {

        yield return null;

        PopupBox.instance.OpenPopup(PopupBox.PopupType.LanguageChanged);
    }
    /// <summary>
    /// Moves to the next locale in list order and does not wrap around. With 3 locales and index 2
    /// selected, i stays at 2 and nothing changes. Setting SelectedLocale fires OnLocaleChanged,
    /// which saves the new index.
    /// </summary>
    public static void ChangeToNextLanguage()
    {
        int i = 0;
        foreach (UnityEngine.Localization.Locale locale in UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales)
        {
            if (locale == UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale) break;
            i++;
        }
        if (i < UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Count - 1)
        {
            i++;

            LocalizationSettings.SelectedLocale = UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[i];
            Debug.Log("Changed to locale[" + i.ToString() + "]:" + UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.LocaleName);

        }
    }
}
