/*
 * Shows a creature character: its name, level, experience, skill multipliers, the buildings it
 * boosts, its rarity stars and a dummy model. Awake registers the panel with UIManager. Start adds
 * an onOpen handler and draws CharacterManager's selected character, and Update redraws whenever
 * that creature's experience or level changes. The prev/next buttons step through creatures. The
 * gift button opens CreatureGiftPanel, through Toolbox's container in the game scene or through
 * any SeedPanelContainer found elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DamageNumbersPro;

public class CreaturePanel : UIPanel
{
    public TMP_Text nameText;
    public TMP_Text levelText;
    public TMP_Text closenessText;
    public TMP_Text statsText;
    public TMP_Text descText;
    public Transform traitGroup, starGroup;

    public BarScript expBar;
    public Color[] traitIconBgColors;

    public Image classIcon;
    public Sprite[] classIcons;
    public Creature dummyCreature;

    public Character selectedCharacter;
    public Camera dummyCamera;
    public Button nextBtn, prevBtn, giftBtn;

    float previousExp;
    float previousLevel;

    void Awake()
    {
        UIManager.instance.creaturePanel = this;
    }

    void Start()
    {
        onOpen += () =>
        {
            // Reopening the panel redraws CharacterManager's current selection; if nothing is
            // selected, the creature shown before stays.
            if (CharacterManager.instance.selectedCharacter != null)
            {
                DisplayCharacter(CharacterManager.instance.selectedCharacter);
            }
        };

        nextBtn.onClick.AddListener(NextCreature);
        prevBtn.onClick.AddListener(PreviousCreature);
        giftBtn.onClick.AddListener(ClickedGiftBtn);

        if (CharacterManager.instance.selectedCharacter != null)
        {
            DisplayCharacter(CharacterManager.instance.selectedCharacter);
        }
    }

    void Update()
    {
        // Redraws only when experience or level change; nothing is drawn until a character is
        // selected.
        if (selectedCharacter != null && (previousExp != selectedCharacter.creature.exp || previousLevel != selectedCharacter.creature.level))
        {
            DisplayCharacter(selectedCharacter);
        }
    }

    public void ClickedGiftBtn()
    {
        if (Scenes.isGameScene)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.CreatureGiftPanel);
        }
        else
        {
            FindObjectOfType<SeedPanelContainer>().openPanel(PanelType.CreatureGiftPanel);
        }
    }

    public void DisplayCharacter(Character c)
    {
        selectedCharacter = c;
        nameText.text = c.displayName;
        // The category's int value indexes traitIconBgColors here and classIcons below, so both
        // arrays need one entry per category.
        nameText.color = levelText.color = traitIconBgColors[(int)c.creature.creatureCategory];

        levelText.text = "Level " + c.creature.level + " " + c.creature.displayCategory;

        expBar.setValues(c.creature.exp, c.creature.maxExp);
        dummyCreature.SetCreatureType(c.creature.creatureType, c.creature.skin);

        descText.text = c.creature.description;

        // Closeness is always a fixed 0 followed by TextMeshPro's sprite named Health; no creature
        // value feeds it.
        closenessText.text = "0 <sprite name=Health>";

        // Recording level and exp lets Update stop redrawing until either one changes.
        previousLevel = c.creature.level;
        previousExp = c.creature.exp;

        // Each multiplier is scaled to a whole percent, so 1.25 shows as 125% and 0.8 as 80%.
        // Hunger rate uses the inverted colouring, so a lower rate shows green.
        statsText.text = GetColor(c.creature.gardeningSpeed) + string.Format(LoadSkillStrings.GetKey("Gardening speed: {0}%"), (c.creature.gardeningSpeed * 100f).ToString("F0")) + "</color>\n" +
            GetColor(c.creature.engineeringSpeed) + string.Format(LoadSkillStrings.GetKey("Engineering speed: {0}%"), (c.creature.engineeringSpeed * 100f).ToString("F0")) + "</color>\n" +
            GetColor(c.creature.smithingSpeed) + string.Format(LoadSkillStrings.GetKey("Smithing speed: {0}%"), (c.creature.smithingSpeed * 100f).ToString("F0")) + "</color>\n" +
            GetColor(c.creature.magicRoomEfficiency) + string.Format(LoadSkillStrings.GetKey("Magic room efficiency: {0}%"), (c.creature.magicRoomEfficiency * 100f).ToString("F0")) + "</color>\n" +
            GetColor(c.creature.hungerRate, true) + string.Format(LoadSkillStrings.GetKey("Hunger rate: {0}%"), (c.creature.hungerRate * 100f).ToString("F0")) + "</color>";

        int i = 0;
        // One trait child per entry in buildingTypesToBoost, with extra children hidden. Each
        // popup shows the same mainStatSpeed with two decimals, for example x1.50 Speed, whichever
        // building it names.
        foreach (Transform child in traitGroup)
        {
            if (i < c.creature.buildingTypesToBoost.Length)
            {
                BuildingData bd = BuildingManager.instance.GetBuildingData(c.creature.buildingTypesToBoost[i]);
                child.Find("Icon").GetComponent<Image>().sprite = bd.icon;
                child.GetComponent<Image>().color = traitIconBgColors[(int)c.creature.creatureCategory];
                child.GetComponent<PopupScript>().title = bd.displayName;
                child.GetComponent<PopupScript>().body = "x" + c.creature.mainStatSpeed.ToString("F2") + " " + LoadGeneralStrings.GetKey("Speed");

                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
            i++;
        }

        classIcon.sprite = classIcons[(int)c.creature.creatureCategory];

        int j = 0;
        foreach (Transform child in starGroup)
        {
            // The first rarity children are active, so rarity 3 shows three stars and rarity 0
            // shows none.
            child.gameObject.SetActive(j < c.creature.rarity);
            j++;
        }
    }

    /// <summary>
    /// Normally above 1 is green, below 1 grey and exactly 1 white. With showYellowIfAboveOne,
    /// below 1 is green, above 1 yellow and exactly 1 white.
    /// </summary>
    string GetColor(float speed, bool showYellowIfAboveOne = false)
    {
        if (showYellowIfAboveOne)
        {
            if (speed < 1f) return "<color=green>";
            else if (speed > 1f) return "<color=yellow>";
        }
        else
        {
            if (speed > 1f) return "<color=green>";
            else if (speed < 1f) return "<color=grey>";
        }

        return "<color=white>";
    }

    void PreviousCreature()
    {
        // Stepping is skipped when there are fewer than two creatures.
        if (CharacterManager.instance.creatures.Count > 1)
        {
            DisplayCharacter(CharacterManager.instance.GetPrevCharacter(selectedCharacter, true));
        }
    }

    void NextCreature()
    {
        if (CharacterManager.instance.creatures.Count > 1)
        {
            DisplayCharacter(CharacterManager.instance.GetNextCharacter(selectedCharacter, true));
        }
    }
}
