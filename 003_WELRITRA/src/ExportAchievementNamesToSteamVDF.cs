/*
 * Builds a nested, brace-delimited text block of achievement names and descriptions for every
 * available localization locale and copies it to the system clipboard. Start waits one frame, then
 * records each locale name into the read-only inspector array. The CopyAllLanguageStrings button
 * works only in Play Mode. It runs a coroutine that resets s and switches SelectedLocale to each
 * locale in turn. For each one it appends that language's block through
 * CopyCurrentLanguageStrings, then closes the outer brace. GetCurrentLanguageName maps the locale
 * code to the key that heads each block.
 */
using NaughtyAttributes;
using System.Collections;
using UnityEngine;
public class ExportAchievementNamesToSteamVDF : MonoBehaviour
{
    [TextArea(3, 40)]
    public string s;
    [ReadOnly]
    public string[] locales;
    IEnumerator Start()
    {
        yield return null;

        print(UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Count.ToString() + "languages found!");
        locales = new string[UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Count];

        for (int i = 0; i < UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            locales[i] = UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[i].LocaleName;
        }
    }

    [Button]
    void CopyAllLanguageStrings()
    {
        if (!Application.isPlaying)
        {
            Debug.LogError("Enter Play Mode first!");
            return;
        }
        StartCoroutine(CopyAllLanguageStringsCR());
    }

    IEnumerator CopyAllLanguageStringsCR()
    {
        // Resets s so each full export starts from the opening header; the matching closing brace
        // is appended only after the loop.
        s = "\"lang\"\n{\n";

        //Eg. [Eng,FR...]
        for (int i = 0; i < UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            // The half-second wait after switching locale comes before the strings are read, so
            // each export takes roughly 0.5 s per locale; for example, 10 locales take about 5 s.
            UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale = UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[i];
            //Set language
            //Save strings into variable
            yield return new WaitForSeconds(0.5f);

            print("Printing Locales[" + i + "]");
            CopyCurrentLanguageStrings();
        }


        s += "}";
        GUIUtility.systemCopyBuffer = s;    //Copy to clipboard
    }



    [Button]
    void CopyCurrentLanguageStrings()
    {
        //Scans current language strings and copy to clipboard.
        print(UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.Identifier.Code + ":" +
            UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.LocaleName + "\n" + GetCurrentLanguageName());
        
        // When pressed on its own this appends to whatever s already holds, without the outer
        // header or closing brace.
        s += "\t\"" + GetCurrentLanguageName() + "\"\n\t{\n\t\t\"Tokens\"\n\t\t{\n";

        // Indices 0 to 17 are cast to AchievementType, and each index writes a NAME and a DESC
        // line; for example, i = 3 gives NEW_ACHIEVEMENT_2_3_NAME and NEW_ACHIEVEMENT_2_3_DESC.
        int ii = 18;

        for (int i = 0; i < ii; i++)
        {
            Achievement ach = new Achievement((AchievementType)i);
            s += string.Format("\t\t\t\"NEW_ACHIEVEMENT_2_{0}_NAME\"\t\"{1}\"\n", i, ach.name);
            s += string.Format("\t\t\t\"NEW_ACHIEVEMENT_2_{0}_DESC\"\t\"{1}\"\n", i, ach.description);
        }


        s +="\t\t}\n\t}\n";
        // During the full export the clipboard is overwritten after every locale, and the complete
        // text is copied again once the brace is closed.
        GUIUtility.systemCopyBuffer = s;    //Copy to clipboard
    }
    string GetCurrentLanguageName()
    {
        // Codes must match exactly, so "ja-JP" maps to japanese but a plain "ja" would fall
        // through.
        switch (UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.Identifier.Code)
        {
            case "fr":
                return "french";
            case "es":
                return "spanish";
            case "en":
                return "english";
            case "ko":
                return "korean";
            case "zh":
                return "schinese";
            case "zh-Hant":
                return "tchinese";
            case "th":
                return "thai";
            case "ja-JP":
                return "japanese";
            case "uk":
                return "ukrainian";
            case "de":
                return "german";
        }
        // An unlisted code writes the literal key ERROR! into the output instead of throwing.
        return "ERROR!";
    }
}
