/*
 * Shows the current day and a 12-hour clock taken from the sun's timeOfDay. The icon switches
 * between rain, day and night. Clicking the button toggles tab 4 of the menu. The localized "Day"
 * format string is reloaded on every locale change, and OnDestroy removes that handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using TMPro;
using NaughtyAttributes;
using UnityEngine.Localization.Components;

public class TimeButton : MonoBehaviour
{
    [Range(0, 1)]
    [Tooltip("Start each day at 8.00am, which is 33% of the day already elapsed")]
    public float dayOffset = 0.333f;
    public TextMeshProUGUI dayText;
    public TextMeshProUGUI timeText;
    [Range(0, 1)]
    public float timeOfDay; //Debug
    public Image icon;
    public Sprite dayIcon;
    public Sprite nightIcon;
    public Sprite rainIcon;
    public bool showMinutes;
    [ShowIf("showMinutes")]
    [Tooltip("Default is 15, meaning it shows 00:15, 00:30 and 00:45")]
    [Range(1,15)] public int roundMinutesToNearest = 15;
    [Header("Read Only")]
    public string displayedTime;
    public int displayedDay => Game.current.currentDay;
    public int hour, minute;
    string dayString = "";
    public LocalizeStringEvent dayLocalizeStringEvent;
    
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(()=> { ClickedTimeButton(); });
        LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
        OnSelectedLocaleChanged(LocalizationSettings.SelectedLocale);
    }

    /// <summary>
    /// If localization is initialized, the string is read at once; otherwise it is fetched
    /// asynchronously and taken immediately if already done, or on completion. Until then dayString
    /// is empty, so the day label stays blank.
    /// </summary>
    void OnSelectedLocaleChanged(UnityEngine.Localization.Locale locale)
    {
        var opHandle = LocalizationSettings.InitializationOperation;
        if (opHandle.IsDone)
        {
            dayString = LoadGeneralStrings.GetKey("Day");
            return;
        }

        var opHandle2 = LoadGeneralStrings.GetKeyAsync("Day");
        if (opHandle2.IsDone)
        {
            dayString = opHandle2.Result;
            return;
        }

        opHandle2.Completed += (opHandle) =>
        {
            dayString = opHandle.Result;
        };
    }

    void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
    }

    void Update()
    {
        timeOfDay = Toolbox.instance.sun.timeOfDay;
        // Traced with the defaults: timeOfDay 0 plus 0.333 gives 7.992 hours, so the hour is 7
        // and, with minutes shown, 59 minutes round down to 45, giving 7:45 A.M.
        float hourDecimal = Mathf.Lerp(0, 24, ((timeOfDay + dayOffset) % 1)); //Start day at 8am by offsetting by 33% of a day

        hour = (int)hourDecimal;
        minute = 0;

        if (showMinutes)
        {
            minute = Mathf.FloorToInt((hourDecimal - hour) * 60);
            // Integer division rounds down to a multiple, so 59 / 15 * 15 is 45.
            minute = (minute) / roundMinutesToNearest * roundMinutesToNearest;
            if (minute >= 60)
            {
                minute = 0;
            }
        }

        if ((int)hourDecimal >= 24)
        {
            hour = 0;
        }

        if(Toolbox.instance.dayNightManager.isRaining)
        {
            icon.sprite = rainIcon;
        } else
        {
            icon.sprite = Toolbox.instance.sun.isDay ? dayIcon : nightIcon;
        }

        // Hours 12 to 23 are P.M.; 13 to 23 lose 12, 12 stays 12 and 0 shows as 12 A.M.
        string ampm = hour >= 12 && hour <= 23 ? "P.M." : "A.M.";

        int displayHour = hour >= 13 ? hour - 12 : hour;
        if (displayHour == 0)
            displayHour = 12;

        

        displayedTime = $"{displayHour}:{minute.ToString("00")} {ampm}";

        // dayString is used as a format string whose {0} receives the current day number.
        dayText.text = string.Format(dayString, displayedDay);
        timeText.text = displayedTime;
    }

    void ClickedTimeButton()
    {
        // A click closes the menu when it is already open on tab 4; otherwise it opens the menu on
        // tab 4.
        if (Toolbox.instance.menuPanelContainer.isOpen && Toolbox.instance.menuPanelContainer.menuPanel.currentTab == 4)
        {
            Toolbox.instance.menuPanelContainer.Close();
        }
        else
        {
            Toolbox.instance.menuPanelContainer.SelectTab(4);
        }
    }
}
