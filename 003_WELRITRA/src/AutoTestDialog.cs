/*
 * Shows each dialog index from startIndex to endIndex inclusive, once per available locale, and
 * logs an error when the dialog text or the first button text is empty. The Start coroutine moves
 * one index per pass. After each full sweep it switches language through testDialog. It stops when
 * the number of sweeps equals the locale count, or sooner if the component is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

/// <summary>
/// Loops over all available languages, and for each one over all dialogs from startIndex to endIndex.
/// </summary>
public class AutoTestDialog : MonoBehaviour
{
    public TestDialog testDialog;
    public List<int> dialogsToSkip = new List<int>();
    [Tooltip("")]
    public int startIndex = 0;
    public int endIndex = 1;
    public float interval = 0.05f;

    IEnumerator Start()
    {
        int dialog = startIndex;
        int languagesFullyTested = 0;

        // Example: startIndex 0, endIndex 1 and three locales give six displays and three language
        // switches before the loop ends.
        while (this.enabled == true && languagesFullyTested < LocalizationSettings.AvailableLocales.Locales.Count)
        {
            if(dialogsToSkip.Contains(dialog) == false)
            {
                testDialog.dialog.Display(dialog);
                // The blank-text checks read the UI only after this wait, as it stands interval
                // seconds after Display.
                yield return new WaitForSeconds(interval);

                if (testDialog.dialog.text.text == "")
                {
                    Debug.LogError(String.Format("Dialog{0} has blank text!", dialog));
                }

                if (testDialog.dialog.btnText1.text == "")
                {
                    Debug.LogError(String.Format("Dialog{0} has blank btnText1!", dialog));
                }
            }           

            dialog++;

            if (dialog > endIndex)
            {
                dialog = startIndex;
                languagesFullyTested++;
                testDialog.ClickedNextLanguageBtn();
            }
        }

        Debug.Log("<color=green>Test complete</color>");
    }
}
