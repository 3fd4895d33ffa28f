/*
 * Shows one character's equipment slots, stat bars and traits, and opens or closes the shared
 * equip inventory panel together with itself. Open activates both panels and selects a character.
 * The prev/next buttons and the Period/Comma keys step through CharacterManager's characters.
 * Update re-selects whenever the selected character or its equip count changes, so an equip or
 * unequip made through EquipIcon redraws the window. EquipIcon reads the static instance's
 * character to know whom to equip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class CharacterEquipWindow : MonoBehaviour
{
    public static CharacterEquipWindow instance;
    public TextMeshProUGUI settlerStatsText;
    public TextMeshProUGUI settlerNameText;
    public Button prevBtn, nextBtn;
    public DummyVisualSettler dummyVisualSettler;
    Character lastSelectedCharacter;
    int equipsOnSettler;
    EquipIcon[] equipIcons;
    TraitIcon[] traitIcons;

    [Header("Bars Display")]
    public Transform barGroup;
    PopupScript[] statPopupScripts;

    [HideInInspector]
    public Character character;

    public bool isOpen => gameObject.activeSelf;
    
    private void Awake()
    {
        instance = this;
        // Icons are gathered once here, so every EquipIcon and TraitIcon the window uses must
        // already be a child when Awake runs.
        equipIcons = GetComponentsInChildren<EquipIcon>();
        traitIcons = GetComponentsInChildren<TraitIcon>();
        // Runs before the popups are collected, so statPopupScripts includes the bars this call
        // sets up and matches their child order.
        Toolbox.SetChildCount(barGroup, 10, null);
        statPopupScripts = barGroup.GetComponentsInChildren<PopupScript>();
    }

    private void OnEnable()
    {
        // Both step buttons appear only when CharacterManager holds at least one character; the
        // next button simply mirrors the prev button.
        prevBtn.gameObject.SetActive(CharacterManager.instance.characters.Count > 0);
        nextBtn.gameObject.SetActive(prevBtn.gameObject.activeSelf);
    }

    private void Start()
    {
        prevBtn.onClick.AddListener(PrevCharacter);
        nextBtn.onClick.AddListener(NextCharacter);
    }

    void SelectCharacter(Character c)
    {
        character = c;
        UpdateUI();
        dummyVisualSettler.SetCharacter(c);
    }

    void PrevCharacter()
    {
        SelectCharacter(CharacterManager.instance.GetPrevCharacter(character));
    }

    void NextCharacter()
    {
        SelectCharacter(CharacterManager.instance.GetNextCharacter(character));
    }

    public void Open(Character character)
    {
        // Activating before selecting lets UpdateUI's Close hide the panels again when the
        // character is null or cannot wear equipment.
        SetActive(true);
        SelectCharacter(character);
    }

    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
        // EquipInventory.SetActive(true) also rebuilds its list, so opening always shows the
        // current equippable items.
        EquipInventory.instance.SetActive(activeSelf);
    }

    private void Update()
    {
        // Redraws when the selection or the equip count changes, then records both so the next
        // frame does nothing until another change.
        if (lastSelectedCharacter != character || equipsOnSettler != character.equips.Count)
        {
            SelectCharacter(character);
            lastSelectedCharacter = character;
            equipsOnSettler = character.equips.Count;
        }


        if (isOpen)
        {
            if (Input.GetKeyDown(KeyCode.Period))
            {
                PrevCharacter();
            }
            if (Input.GetKeyDown(KeyCode.Comma))
            {
                NextCharacter();
            }
        }
    }

    void UpdateUI()
    {
        if (character == null)
        {
            print("No character selected");
            MessageScript.instance.DisplayMessageWithKey("No character selected");
            Close();
            return;
        }

        if (character.equipEffects == null)
        {
            MessageScript.instance.DisplayMessageWithKey("This character refuses to wear any equipment!");
            Close();
            return;
        }

        settlerNameText.text = character.displayName;

        int i = 0;
        // Slots are filled in order; each slot past the character's equip count gets null, which
        // hides it unless it is a ClickToUnequip slot.
        foreach (EquipIcon slot in equipIcons)
        {
            if (i < character.equips.Count)
            {
                slot.SetItemData(character.equips.ElementAt(i));
            }
            else
            {
                slot.SetItemData(null);
            }
            i++;
        }

        settlerStatsText.text = character.equipEffects.GetStatString();

        //Bars Panel
        int s = 0;
        // Bar s shows stats[s]. Only children whose names start with "Rect" count as segments.
        foreach (Transform bar in barGroup)
        {
            int j = 0;
            int value = character.equipEffects.stats[s];

            foreach (Transform child in bar)
            {
                if(child.name.StartsWith("Rect"))
                {
                    // Tiers: at 10 or more, the first value-10 segments are green and the rest
                    // yellow; at 5 to 9, the first value-5 are yellow and the rest white; below 5,
                    // the first value segments are white and the rest grey. With five segments, 12
                    // gives 2 green and 3 yellow, 7 gives 2 yellow and 3 white, and 3 gives 3
                    // white and 2 grey.
                    if (value >= 10)
                    {
                        child.GetComponent<Image>().color = j < value - 10 ? Color.green : Color.yellow;
                    }
                    else if (value >= 5)
                    {
                        child.GetComponent<Image>().color = j < value - 5 ? Color.yellow : Color.white;
                    }
                    else
                    {
                        child.GetComponent<Image>().color = j < value ? Color.white : Color.grey;
                    }

                    j++;
                }
            }

            TextMeshProUGUI title = bar.GetComponentInChildren<TextMeshProUGUI>();
            title.text = StatData.GetStatName((StatType)s);
            // Strict comparisons keep the title in step with the segments: 10 gives a yellow title
            // over all-yellow segments, 5 a white one, and 0 or less grey.
            title.color = value > 10 ? Color.green : value > 5 ? Color.yellow : value > 0 ? Color.white : Color.grey;

            // statDatas is indexed by the same s, so its order must match both the bar order and
            // the stats order.
            statPopupScripts[s].title = TraitManager.instance.statDatas[s].statName;
            statPopupScripts[s].body = TraitManager.instance.statDatas[s].displayDescription;

            s++;
        }

        // One trait icon per trait, in order; icons beyond the trait count are hidden.
        for (int t = 0; t < traitIcons.Length; t++)
        {
            if (character.traits.Count > t)
            {
                traitIcons[t].Initialize(character.traits[t]);
            }
            else
            {
                traitIcons[t].gameObject.SetActive(false);
            }
        }
    }

    public void Close()
    {
        // Hides the window and, through SetActive, the equip inventory panel with it.
        SetActive(false);
    }
}
