using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Used to manage the generation of the Journal.
/// </summary>
public class JournalEntry : MonoBehaviour
{
    public TMP_Text titleText, bodyText;
    public Image icon;
    Sprite defaultSprite;
    public GameObject blocker;
    bool isLocked;

    /// <summary>
    /// The index of this journal entry.
    /// </summary>
    public int index { get; private set; }
    /// <summary>
    /// Reference to the parent panel.
    /// </summary>
    public JournalPanel journalPanel { get; private set; }
    /// <summary>
    /// the amount of pages there are for the first 10 "real" journal entries.
    /// </summary>
    public int journalCount { get { return 10; } } // "journal" pages count

    public void Initialize(int index, JournalPanel journalPanel)
    {
        // load info
        this.index = index;
        this.journalPanel = journalPanel;

        // update UI
        titleText.text = "#" + (index + 1);
        // The prefab's sprite is captured once, before a lock sprite can overwrite it, so it can
        // be restored later.
        if (defaultSprite == null) defaultSprite = icon.sprite;
        isLocked = !IsEntryUnlocked();
        SetBody();
    }

    private void SetBody()
    {
        // if it isn't unlocked, hide the text and show a lock
        if (isLocked)
        {
            bodyText.text = "???";
            icon.sprite = SpriteCache.instance.lockSprite;
        }
        else
        {
            // Entries from 10 onward are cutscenes; for example, index 12 loads the key
            // cutscene_002.
            if (index >= journalCount)
            {
                int cutsceneIndex = this.index - journalCount;
                this.bodyText.text = LoadJournalStrings.GetKey(string.Format("cutscene_{0:D3}", cutsceneIndex));
                this.icon.sprite = Toolbox.instance.inventory.getItemData(ItemType.Coral).icon;
            }
            else
            {
                this.bodyText.text = LoadJournalStrings.GetKey(string.Format("journal_{0:D3}", index));
                this.icon.sprite = defaultSprite;
            }
            // Entry 9 uses the corals perk icon in place of the default sprite.
            if (this.index == 9) icon.sprite = Perks.instance.GetPerk(SkillId.ASC_Corals).icon;
        }
    }

    public bool IsEntryUnlocked()
    {
        if (index >= this.journalCount)
        {
            // Cutscene entry k unlocks once more than k ascension skills have been discovered; for
            // example, index 10 needs at least one.
            return Game.current.ascensionSkillsDiscovered.Count > index - journalCount;
        }

        switch (index)
        {
            case 0: return Game.current.furthestDistanceLifetime >= 0;
            case 1: return Game.current.furthestDistanceLifetime >= 50;
            case 2: return Game.current.furthestDistanceLifetime >= 100;
            case 3: return Game.current.furthestDistanceLifetime >= 150;
            case 4: return Game.current.furthestDistanceLifetime >= 200;
            case 5: return Game.current.furthestDistanceLifetime >= 250;
            case 6: return Game.current.furthestDistanceLifetime >= 350;
            case 7: return Game.current.furthestDistanceLifetime >= 500;
            case 8: return Game.current.ascensions >= 1;
            case 9: return Game.current.hasUnlockedHiddenPower;
        }
        
        // Any index from 0 to 9 that is not matched above stays locked.
        return false;
    }
}
