/*
 * Lets the player choose which companions carry over into the next ascension. It builds one toggle
 * per released companion, caps the selection at the number of free companion slots, and writes the
 * chosen set into the current game's list whenever a toggle changes. That list is cleared of
 * companions the player no longer has or that are not released, and the toggles are rebuilt
 * whenever a challenge is activated, deactivated or claimed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class SelectCompanionsPanel : MonoBehaviour
{
    public bool isOpen { get { return gameObject.activeSelf; } }
    public MultiToggleGroup multiToggleGroup;
    public TMP_Text countText;
    public List<CompanionType> types;
    public Transform group;
    public bool showLockedCompanions { get; private set; } = true;
    /// <summary>
    /// Reads and writes the save's list directly, so changes here change the current game data.
    /// </summary>
    private List<CompanionType> companionTypesToAscendWithYou { get { return Game.current.companionTypesToAscendWithYou; } set { Game.current.companionTypesToAscendWithYou = value; } }


    void Awake()
    {

    }

    void Start()
    {
        AscendScene.instance.challengeUi.onChallengeActivatedOrDeactivated += GenerateList;
        AscendScene.instance.challengeUi.onChallengedClaimed += GenerateList;

        // Iterates backwards so RemoveAt does not skip the element that shifts into the removed
        // slot.
        for (int i = companionTypesToAscendWithYou.Count - 1; i >= 0; i--)
        {
            var type = Game.current.companionTypesToAscendWithYou[i];
            if (!Game.current.HasCompanion(type))
            {
                Game.current.companionTypesToAscendWithYou.RemoveAt(i);
            }
        }
        GenerateList();

        // Subscribed after the first GenerateList, so building the initial toggles does not
        // trigger a save.
        multiToggleGroup.onAnyToggleChanged += SaveNewList;
    }

    void GenerateList()
    {
        multiToggleGroup.maxAllowed = CompanionManager.instance.freeCompanions;
        if (Game.current.developerMode)
        {
            // Developer mode allows two extra picks; 3 free companions become 5.
            multiToggleGroup.maxAllowed += 2;
        }

        types = CompanionUI.GetReleasedCompanionsCompleteList(false);


        // Creates one child per type before the toggle group is reset, so toggle i matches
        // types[i]; both loops below rely on this pairing.
        Toolbox.SetChildCount(group, types.Count, null);
        multiToggleGroup.Awake(); //Resets all toggles



        for (int i = companionTypesToAscendWithYou.Count - 1; i >= 0; i--)
        {
            if (!types.Contains(Game.current.companionTypesToAscendWithYou[i]))
            {
                Game.current.companionTypesToAscendWithYou.RemoveAt(i);
            }
        }

        var index = 0;
        foreach (var toggle in multiToggleGroup.toggles)
        {
            // Restores saved selections without firing the toggle's change event, so the list is
            // not rewritten while it is being built.
            toggle.SetIsOnWithoutNotify(companionTypesToAscendWithYou.Contains(types[index]));

            var companionToggle = toggle.GetComponent<CompanionToggle>();
            companionToggle.selectCompanionsPanel = this;
            companionToggle.SetCompanion(types[index]);

            index++;
        }

        UpdateCountText();
    }

    void SaveNewList()
    {
        // Rebuilt from the toggle states, so the order follows types, not the order of the
        // player's clicks.
        companionTypesToAscendWithYou = new List<CompanionType>();
        var index = 0;
        foreach (var toggle in multiToggleGroup.toggles)
        {
            if (toggle.isOn)
            {
                companionTypesToAscendWithYou.Add(types[index]);
            }

            toggle.GetComponent<CompanionToggle>().UpdateTextColor();

            index++;
        }
        UpdateCountText();
    }

    void UpdateCountText()
    {
        // The denominator is at least 1, so with no free slots it shows 0/1 rather than 0/0.
        countText.text = multiToggleGroup.GetOnCount() + "/" + Mathf.Max(1, multiToggleGroup.maxAllowed);
    }

    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
