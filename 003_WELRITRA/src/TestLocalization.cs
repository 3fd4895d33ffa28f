/*
 * Checks localized text in every available locale when the game data's SimulateGame flag or
 * simulateAtStart is set. On each pass it prints the names and descriptions of trait ids 0 to 23.
 * It then shows each dialog below maxDialogs and logs an error for blank text or a blank first
 * button. After that it switches to the next language and waits two seconds. Start is a coroutine,
 * so these waits don't stall the game.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;


public class TestLocalization : MonoBehaviour
{
    [InfoBox("Requires Main, Localization, BuildingManager, TraitManager, Dialog, AudioPlayer")]
    public bool simulateAtStart;
    public bool testTraits=true;
    public bool testDialogs=true;
    public int maxDialogs = 163;
    IEnumerator Start()
    {
        if (Main.instance.gameData.SimulateGame || simulateAtStart)
        {
            
            // Short wait before reading the locale list.
            yield return new WaitForSeconds(0.1f);
            print(LocalizationSettings.AvailableLocales.Locales.Count.ToString() + " languages detected");
            // The counter only counts passes. Which locale is active comes from
            // ChangeToNextLanguage at the end of each pass.
            for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
            {
                // An exception ends the remaining checks for the current locale only. It is logged
                // and the loop still switches language.
                try
                {

                    if (testTraits)
                    {
                        for (int j = 0; j < 24; j++)
                        {
                            // Builds traits 0 to 23, each with a second argument of 1.
                            Trait t = new Trait(j, 1);
                            print(t.name + "\n" + t.desc);
                        }
                    }
                        

                    if (testDialogs)
                    {
                        
                        
                        for (int j = 0; j < maxDialogs; j++)
                        {
                            Dialog.instance.Display(j);
                            // Checks only the text and the first button, so an empty second button
                            // is allowed.
                            if (Dialog.instance.text.text == "")
                            {
                                Debug.LogError($"Dialog{j} has blank text!");
                            }

                            if (Dialog.instance.btnText1.text == "")
                            {
                                Debug.LogError($"Dialog{j} has blank btnText1!");
                            }
                        }
                    }
                        
                   
                }
                catch (System.Exception exception)
                {
                    Debug.LogException(exception);
                    DebugPanel.LogError(exception.ToString());
                }


                LocalizationManager.ChangeToNextLanguage();
                // Waits after each switch before the next pass's checks.
                yield return new WaitForSeconds(2f);
                
            }

        }
    }
}
