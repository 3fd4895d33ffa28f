/*
 * One journal entry whose lock overlay hides while its unlock condition holds. Start derives the
 * entry index from the object name, picks a fallback icon and loads the localized text, reloading
 * it on every locale change. Update re-evaluates the unlock condition each frame, and
 * JournalManager reads the result.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class JournalPanel : UIPanel
{
    public BuildingData buildingRequired;
    public BuildingData researchRequired;
    public TraderData traderRequired;

    public GameObject lockBg;
    public Image icon;
    public TextMeshProUGUI text;

    public bool isUnlocked;
    /// <summary>
    /// The index comes from the object name; it selects both the journal string and the hard-coded
    /// unlock cases in Update.
    /// </summary>
    int index;

    private void Start()
    {
        index = Toolbox.getIndex(name);

        // Only fills a missing icon. When both requirements are set, the research icon wins
        // because it is assigned last.
        if (icon.sprite == null)
        {
            if (buildingRequired != null)
            {
                icon.sprite = buildingRequired.icon;
            }

            if (researchRequired != null)
            {
                icon.sprite = researchRequired.icon;
            }
        }

        LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
        // Called once directly so the text is set before any locale change happens.
        OnSelectedLocaleChanged(LocalizationSettings.SelectedLocale);
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
    }

    void OnSelectedLocaleChanged(Locale locale)
    {
        text.text = LoadJournalStrings.GetJournalString(index);
    }

    private void Update()
    {
        // The checks run in order and each later match overwrites isUnlocked: a trader requirement
        // replaces the building result, and the index cases below replace both.
        if (buildingRequired != null)
        {
            if (buildingRequired.buildingType == BuildingType.Submarine )
            {
                isUnlocked = Game.current.hasBuiltSubmarine;
            }
            else if (buildingRequired.buildingType == BuildingType.Air_Engine)
            {
                isUnlocked = Game.current.hasBuiltAirengine;
            }
            else if (buildingRequired.buildingType == BuildingType.Coop)
            {
                isUnlocked = Toolbox.instance.aiManager.canReachChickenIsland;
            }
            else
            {
                // Any other building unlocks the entry once at least one building of its type
                // exists.
                isUnlocked = BuildingManager.instance.GetBuildingCount(buildingRequired.buildingType) > 0;
            }
        }

        if (traderRequired != null)
        {
            // Unlocks once the trader of that type has been met at least once.
            isUnlocked = Game.current.timesMetTrader[(int)traderRequired.traderType] > 0;
        }

        if (index == 3)
        {
            isUnlocked = Game.current.cratesCollected >= 1;
        }
        else if (index == 10)
        {
            isUnlocked = Game.current.hasTalkedToRaftPenguin;
        }
        else if (index == 13)
        {
            isUnlocked = Toolbox.instance.characterManager.penguinCount > 0;
        }
        else if (index == 16)
        {
            isUnlocked = Game.current.shackLevel > 0;
        }
        else if (index == 17)
        {
            isUnlocked = Game.current.cowIslandDiscovered;
        }
        else if (index == 18)
        {
            isUnlocked = Game.current.hasRescuedInjuredScientistAndObtainedMap;
        }
        else if (index == 19)
        {
            isUnlocked = Game.current.astroIslandDiscovered;
        }
        else if (index == 20)
        {
            // Entries 20 to 25 follow the mission log count. For example, 5 or 6 logs unlock
            // entries up to 23 only, because entry 24 needs 7.
            isUnlocked = Game.current.missionLogsUnlocked >= 1;
        }
        else if (index == 21)
        {
            isUnlocked = Game.current.missionLogsUnlocked >= 2;
        }
        else if (index == 22)
        {
            isUnlocked = Game.current.missionLogsUnlocked >= 3;
        }
        else if (index == 23)
        {
            isUnlocked = Game.current.missionLogsUnlocked >= 4;
        }
        else if (index == 24)
        {
            isUnlocked = Game.current.missionLogsUnlocked >= 7;
        }
        else if (index == 25)
        {
            isUnlocked = Game.current.missionLogsUnlocked >= 8;
        }
        else if (index == 26)
        {
            isUnlocked = Game.current.hasSeenBeyondTheSeaCutscene;
        }

        lockBg.SetActive(!isUnlocked);
    }
}
