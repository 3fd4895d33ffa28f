/*
 * Offers a stat card. GenerateCard rolls its level and fills in the icon, text and stars. A click
 * applies the card by adding its level to Game.current.cardsTaken for that type and recalculating
 * the turtle's stats. Card types 0 to 6 are gold, damage, HP, HP regen, defense, speed and skill
 * points, and rolled levels are capped so a type can't pass CARD_MAX_LEVEL. Once every type is
 * full, the card count is zeroed and the card object hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardButton : MonoBehaviour
{
    int cardType = -1;
    public Image image;
    public Image icon;
    public TMP_Text titleText;
    public TMP_Text nameText;
    public TMP_Text descText;
    public TMP_Text btnText;
    public Button button;
    public Color[] bgColors;

    public Image[] stars;
    int level;

    public const int GOLD_PER_CARD = 3;
    public const int DMG_PER_CARD = 5;
    public const int HP_PER_CARD = 20;
    public const int HP_REGEN_PER_CARD = 2;
    public const int DEF_PER_CARD = 3;
    public const float SPEED_PER_CARD = 0.005f;
    public const int SP_PER_CARD = 3;
    public const int SPEED_CARD_TYPE = 5;
    public const int MAX_CARDS = 7;
    public const int CARD_MAX_LEVEL = 10;
    public const int SKILL_POINT_CARD_TYPE = 6;

    void Reset()
    {
        button = GetComponent<Button>();
    }

    /// <summary>
    /// A card shows level minus one stars, so level 1 shows none and level 3 shows two. Level 6 and
    /// up uses the second background colour.
    /// </summary>
    public void UpdateStarCount()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < level - 1);
        }

        image.color = level >= 6 ? bgColors[1] : bgColors[0];
    }

    public void GenerateCard(int cardType)
    {
        this.cardType = cardType;
        nameText.text = descText.text = "";
        // The level ceiling grows with furthest distance in steps of 50. Example: 230 m gives
        // ceil(4.6) = 5, so Random.Range rolls 1 to 4 with the upper bound excluded. The roll is
        // then capped by the levels this type still has left, e.g. 10 - 8 = 2.
        int cardLevelMaxAllowed = Mathf.CeilToInt(Game.current.furthestDistance / 50.0f);
        level = Mathf.Min(Random.Range(1, cardLevelMaxAllowed), CARD_MAX_LEVEL - Game.current.cardsTaken[cardType]);

        if (Game.current.ascensions > 0 && level < cardLevelMaxAllowed)
        {
            // After the first ascension, stat cards of type 0 to 4 always roll the maximum allowed
            // level. The cap from the line before still applies.
            if (cardType <= 4)
            {
                level = Mathf.Min(cardLevelMaxAllowed, CARD_MAX_LEVEL - Game.current.cardsTaken[cardType]);
            }
        }

        UpdateStarCount();

        switch (cardType)
        {
            case 0://coins
                icon.sprite = SpriteCache.instance.coin;
                break;
            case 1://dmg
                icon.sprite = SpriteCache.instance.damage;
                break;
            case 2://hp
                icon.sprite = SpriteCache.instance.health;
                break;
            case 3://hpregen
                icon.sprite = SpriteCache.instance.hpRegen;
                break;
            case 4://def
                icon.sprite = SpriteCache.instance.shield;
                break;
            case 5://speed
                icon.sprite = SpriteCache.instance.speed;
                break;
            case 6://skill points
                icon.sprite = SpriteCache.instance.sp;
                break;
            default:
                Debug.LogWarning($"Unhandled cardType: {cardType}");
                break;
        }

        nameText.text = GetText(cardType, level);
    }

    /// <summary>
    /// Each effect is the per-card constant times the level, e.g. a damage card at level 4 reads
    /// +20.
    /// </summary>
    public static string GetText(int cardType, int level)
    {
        switch (cardType)
        {
            case 0: return string.Format(LoadMessageStrings.GetKey("Gold per enemy {0}"), $"<color=yellow>+{GOLD_PER_CARD*level}</color>");
            case 1: return LoadGeneralStrings.GetKey("Damage") + " <color=yellow>+" + DMG_PER_CARD*level + "</color>";
            case 2: return LoadGeneralStrings.GetKey("Max HP") + " <color=yellow>+" + HP_PER_CARD*level + "</color>";
            case 3: return LoadGeneralStrings.GetKey("HP Regen") + " <color=yellow>+" + HP_REGEN_PER_CARD*level + "</color>";
            case 4: return LoadGeneralStrings.GetKey("Defense") + " <color=yellow>+" + DEF_PER_CARD*level + "</color>";
            case 5: return LoadGeneralStrings.GetKey("Move speed") + " <color=yellow>+" + Game.ConvertToString(SPEED_PER_CARD*level, showDecimals: true) + "m/s</color>";
            case 6: return Item.GetName(ItemType.Skill_Point) + " <color=yellow>+" + SP_PER_CARD*level + "</color>";
            default: return string.Format("Unknown card type: {0}", cardType);
        }
    }

    void Awake()
    {
        // Reset fills button only in the editor, so it has to be assigned before Awake registers
        // the click.
        button.onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        // Only the skill point card grants an item here, while every card's level is recorded in
        // cardsTaken below before stats are recalculated.
        if(cardType == SKILL_POINT_CARD_TYPE)
        {
            Inventory.instance.AddItem(ItemType.Skill_Point, SP_PER_CARD * level, true);
            Toolbox.instance.onGainedSP?.Invoke();
        }

        Game.current.cards--;
        Toolbox.instance.CheckIfCanShowCard();
        UIManager.instance.cardUIContainer.Close();
        Game.current.cardsTaken[cardType] += level;

        Turtle.instance.RecalculateStats();

        // Checks the first MAX_CARDS types, and the first one below CARD_MAX_LEVEL ends the check
        // early. When all are full, the popup opens and card offers are shut off.
        bool hasMaxedAllCards = true;
        for (int i = 0; i < MAX_CARDS; i++)
        {
            if (Game.current.cardsTaken[i] < CARD_MAX_LEVEL)
            {
                hasMaxedAllCards = false;
                break;
            }
        }
        if (hasMaxedAllCards)
        {
            PopupBox.instance.OpenPopup(50, null, null, null, BtnOptions.PullDefaultValuesSheetTable);
            Game.current.cards = 0;
            Game.current.hasMaxedAllCards = true;
            Toolbox.instance.card.gameObject.SetActive(false);
            UIManager.instance.cardUIContainer.Close();
        }
    }
}
