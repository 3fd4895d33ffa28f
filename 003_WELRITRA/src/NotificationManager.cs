using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a pool of notification panels: open reuses an inactive panel or updates an open error
/// panel, and Close hides panels by index. After Initialize, a coroutine re-counts settler needs
/// every half second. It opens or closes error notifications 1002 to 1005 and pushes hunger, thirst
/// and sickness counts to the settlement indicators. Start reopens the guidebook entries saved as
/// active.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    public Notification[] notificationPanels;
    bool initialized;

    public void Initialize()
    {
        // Guarded so that repeated calls gather the panels and start the coroutine only once.
        if (initialized)
        {
            return;
        }
        initialized = true;

        // Includes inactive children, because the inactive panels are the free ones that open
        // picks from.
        notificationPanels = GetComponentsInChildren<Notification>(true);

        StartCoroutine(DisplaySettlerNeedsToPlayerCR());
    }

    private void Start()
    {
        Initialize();

        // Loops over a copy, so changes to the saved list during opening cannot break the
        // enumeration.
        foreach (int guidebookIndex in new List<int>(Game.current.guidebookActiveIndexes))
        {
            open(guidebookIndex);
        }
    }

    public void DisplayIfNotYetSeen(int index)
    {
        // Opens the notification only the first time, then marks it unlocked so later calls do
        // nothing.
        if (!Game.current.guidebookUnlocked[index])
        {
            Toolbox.instance.notificationManager.open(index);
            Game.current.guidebookUnlocked[index] = true;
        }
    }

    IEnumerator DisplaySettlerNeedsToPlayerCR()
    {
        yield return new WaitForEndOfFrame();

        while (true)
        {
            int hungryCharCount = 0;
            int thirstyCharCount = 0;
            int unhappyCharCount = 0;
            int homelessCharCount = 0;
            int sleepyCharCount = 0;
            int sickWarningCount = 0;

            foreach (Character character in Toolbox.instance.characterManager.characters)
            {
                if (character.isHuman)
                {
                    // With the merge flag off, counts depend on the current island. On island 7
                    // only fishermen count, and their hunger and thirst feed only the sickness
                    // count. On any other island every human counts. With the flag on, every human
                    // counts whatever the island.
                    if (!Main.instance.gameData.mergeFishingVillageAndMainDockSettlersInCharacterPanel)
                    {
                        if (Game.current.currentIsland == 7 && character.isFisherman)
                        {
                            //Only count fisherman warnings while on Fishing Village
                            if (character.isUnhappy)
                            {
                                unhappyCharCount++;
                            }
                            if (character.isSleepy)
                            {
                                sleepyCharCount++;
                            }
                            if (character.isHomeless)
                            {
                                homelessCharCount++;
                            }
                            // The sickness count takes humans who are hungry or thirsty and whose
                            // island is 7.
                            if ((character.isHungry || character.isThirsty) && character.island == 7)
                            {
                                sickWarningCount++;
                            }
                        }
                        else if (Game.current.currentIsland != 7)
                        {
                            //Only count settlers' warnings while on Main Dock
                            if (character.isHungry)
                            {
                                hungryCharCount++;
                            }
                            if (character.isThirsty)
                            {
                                thirstyCharCount++;
                            }
                            if (character.isUnhappy)
                            {
                                unhappyCharCount++;
                            }
                            if (character.isSleepy)
                            {
                                sleepyCharCount++;
                            }
                            if (character.isHomeless)
                            {
                                homelessCharCount++;
                            }
                            if ((character.isHungry || character.isThirsty) && character.island == 7)
                            {
                                sickWarningCount++;
                            }
                        }
                    }
                    else
                    {
                        if (character.isHungry)
                        {
                            hungryCharCount++;
                        }
                        if (character.isThirsty)
                        {
                            thirstyCharCount++;
                        }
                        if (character.isUnhappy)
                        {
                            unhappyCharCount++;
                        }
                        if (character.isSleepy)
                        {
                            sleepyCharCount++;
                        }
                        if (character.isHomeless)
                        {
                            homelessCharCount++;
                        }
                        if (character.isHungry || character.isThirsty)
                        {
                            if (character.island == 7)
                            {
                                sickWarningCount++;
                            }
                        }
                    }
                }
            }

            // Errors use indexes of 1000 and above. A positive count opens or refreshes the
            // notification, and zero closes it.
            SeeIfNeedToOpenError(1002, unhappyCharCount);
            SeeIfNeedToOpenError(1003, homelessCharCount);
            SeeIfNeedToOpenError(1004, sleepyCharCount);
            // Heavy air counts as one, so its notification is open while the air is heavy and
            // closed otherwise.
            SeeIfNeedToOpenError(1005, Air.instance.isHeavy ? 1 : 0);

            if (SettlementStats.instance)
            {
                // Indicators 0, 1 and 2 receive the hungry, thirsty and sick counts.
                SettlementStats.instance.settlementFoodWaterIndicators[0].SetUnmetNeedsSettlerCount(hungryCharCount);
                SettlementStats.instance.settlementFoodWaterIndicators[1].SetUnmetNeedsSettlerCount(thirstyCharCount);
                SettlementStats.instance.settlementFoodWaterIndicators[2].SetUnmetNeedsSettlerCount(sickWarningCount);
            }
            else
            {
                Debug.LogError("NotificationManager.cs: SettlementStats.instance is null!");
            }

            // The loop never ends on its own; it stops only when this component's coroutine stops.
            yield return new WaitForSeconds(0.5f);
        }
    }
    private void SeeIfNeedToOpenError(int index, int count)
    {
        if (count > 0)
        {
            open(index, count);
        }
        else
        {
            Close(index);
        }
    }

    /// <summary>
    /// The last inactive panel found is used unless an open panel already shows this index. For an
    /// error index (1000 or more), that open panel is reused to refresh its count. For any other
    /// index, the call returns without opening a duplicate. With no inactive panel and no match,
    /// nothing opens.
    /// </summary>
    public void open(int index, int count = 0)
    {
        Notification freePanel = null;

        foreach (Notification panel in notificationPanels)
        {
            if (panel.gameObject.activeSelf == false)
            {
                freePanel = panel;
            }
            else //already open
            {
                if (panel.index == index)
                {
                    if (index >= 1000) // is error
                    {
                        freePanel = panel; // is error; allow updating
                        break;
                    }
                    else // not error; still applied already
                    {
                        return;
                    }
                }
            }
        }

        if (freePanel != null)
        {
            freePanel.open(index, count);
        }

        return;
    }

    void Close(int index)
    {
        foreach (Notification panel in notificationPanels)
        {
            // Closes every open panel with this index, not just the first.
            if ((panel.index == index) && (panel.gameObject.activeSelf == true))
            {
                panel.close();
            }
        }
    }

    [Button()]
    void EditorOpenTestNotification()
    {
        open(0);
    }
}
