using UnityEngine;
using NaughtyAttributes;
using TMPro;

/// <summary>
/// Counts the unlocked journal panels under this object and shows the tally. The panel list is
/// taken once at Start, so panels added later are not counted.
/// </summary>
public class JournalManager : MonoBehaviour
{
    public Transform journalsContent;
    public TextMeshProUGUI countText;

    JournalPanel[] journalPanels;

    private void Start()
    {
        journalPanels = GetComponentsInChildren<JournalPanel>();
    }

    private void Update()
    {
        int unlockedJournalsCount = 0;
        foreach (JournalPanel journalPanel in journalPanels)
        {
            // The count goes up for each panel that is unlocked, so the text shows unlocked
            // entries over the total.
            if (journalPanel.isUnlocked)
            {
                unlockedJournalsCount++;
            }
        }

        countText.text = $" ({unlockedJournalsCount}/{journalPanels.Length})";
    }

    [Button()]
    void PrintStringsForGoogleSheets()
    {
        string keys = "";
        string values = "";
        foreach (JournalPanel journalPanel in GetComponentsInChildren<JournalPanel>())
        {
            // Keys use the index from the panel name padded to three digits, so index 7 gives
            // journal_007.
            keys += "journal_" + Toolbox.getIndex(journalPanel.name).ToString("D3") + "\n";
            // Newlines become <br> so each entry stays on one line of the printed value column.
            values += journalPanel.GetComponentInChildren<TextMeshProUGUI>().text.Replace("\n", "<br>") + "\n";
        }
        print(keys);
        print(values);
    }
}
