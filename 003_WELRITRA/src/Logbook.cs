/*
 * Keeps a fixed pool of LogEntry rows under logGroup and recycles them as messages arrive.
 * Initialize runs once, from Awake or from an earlier direct call. It caches the rows and hides
 * them. AddEntry takes the last child, which is the oldest row because Display moves each written
 * row to first place. It prefixes the day and time, writes the message and hides the row if the
 * current filter excludes it. Toggle applies the filter only when opening, and
 * OnlyShowMessageTypes reapplies it to every cached row.
 */
using UnityEngine;
using NaughtyAttributes;

public class Logbook : MonoBehaviour
{
    [SerializeField] Transform logGroup;
    public static Logbook instance;

    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }
    Chat.MessageType messageTypeToShow = Chat.MessageType.All;
    public LogEntry[] logEntries { get; private set; }
    public bool initialized { get; private set; }

    public void Initialize()
    {
        // The guard makes an early direct call and the later Awake call safe to combine without
        // caching twice.
        if (initialized) return;
        instance = this;
        // The no-argument overload skips inactive objects, so only rows active at this moment join
        // the pool; they are hidden right after.
        logEntries = logGroup.GetComponentsInChildren<LogEntry>();
        foreach (LogEntry entry in logEntries) entry.gameObject.SetActive(false);
        initialized = true;
    }
    void Awake()
    {
        Initialize();
    }

    public void Toggle(Chat.MessageType messageTypeToShow = Chat.MessageType.All)
    {
        // The filter is applied only when the book is about to open, before it becomes visible.
        if (!gameObject.activeSelf) OnlyShowMessageTypes(messageTypeToShow);
        gameObject.SetActive(!gameObject.activeSelf);
    }

    /// <summary>
    /// Add a new log entry with timestamp
    /// </summary>
    /// <param name="messageType">The entry will be hidden if the active type is different, unless All is enabled</param>
    public void AddEntry(string msg, Chat.MessageType messageType)
    {
        // logGroup must have at least one child. With three rows A, B, C where C was written
        // earliest, C is reused and then moved to the top.
        LogEntry firstEntry = logGroup.GetChild(logGroup.childCount - 1).GetComponent<LogEntry>();

        // Display day
        string timeString = "";
        // The localized Day format receives displayedDay as {0}, and the time follows in grey,
        // giving a prefix like "<day text> <grey time> - ". Without a UIManager the prefix stays
        // empty.
        if (UIManager.instance != null) timeString = string.Format("{0} <color=#aaaaaa>{1}</color> - ", string.Format(LoadGeneralStrings.GetKey("Day"), UIManager.instance.timeButton.displayedDay), UIManager.instance.timeButton.displayedTime);
        firstEntry.Display(timeString + msg, messageType);

        // Hide this entry if filtered
        if (messageTypeToShow != Chat.MessageType.All && messageType != messageTypeToShow) firstEntry.SetActive(false);
    }

    /// <summary>
    /// Only enable log entries of this type, or all entries if all is enabled
    /// </summary>
    public void OnlyShowMessageTypes(Chat.MessageType messageType)
    {
        messageTypeToShow = messageType;
        foreach (var entry in logEntries)
        {
            // Rows still of type NotInitialized have never been written, so they stay hidden even
            // when All is selected.
            entry.SetActive((messageType == entry.messageType || messageType == Chat.MessageType.All) && entry.messageType != Chat.MessageType.NotInitialized);
        }
    }

    [Button]
    void TestMessages()
    {
        // Writes one test row per background colour, casting each index to a message type.
        for (int i = 0; i < logEntries[0].messageBgColors.Length; i++)
        {
            AddEntry(i.ToString() + " is my <color=yellow>test</color>", (Chat.MessageType)i);
        }
    }

    [Button]
    void ShowAll()
    {
        OnlyShowMessageTypes(Chat.MessageType.All);
    }

    [Button]
    void ShowOnlyWizardEntries()
    {
        OnlyShowMessageTypes(Chat.MessageType.Wizard);
    }
}
