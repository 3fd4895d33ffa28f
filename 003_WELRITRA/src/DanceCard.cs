/*
 * Drives one card in the dance-off card game. Initialize deals the card a random type and gold
 * status from the acting side's DanceData. PlayCard applies its effect through DanceParty.instance
 * and then passes the card to DanceParty.OnCardPlayed, while CopyCard mirrors another card for
 * display. DanceParty's playerBar, enemyBar and data all mean the side whose turn it is at call
 * time, so the same card code serves both sides.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>Attached onto a card prefab so that I can keep track of some useful card logic.</summary>
public class DanceCard : MonoBehaviour {
  public Sprite[] sprites;
  public Image bg;
  public Image icon;
  public Button button;
  public UnityEngine.EventSystems.EventTrigger eventTrigger;
  public TMP_Text text;
  public Color defaultColor;
  public Color goldColor;
  public Animator animator;
  public GameObject sparkleFx;
  public GameObject glowFx;
  /// <summary>
  /// Only cards with this set get a click handler and the hover animation in Start; all others have
  /// their button disabled.
  /// </summary>
  public bool isClickable;

  public Color legendColor = Color.green;

  [Header("Read Only")] [ReadOnly]
  public CardType cardType;
  [ReadOnly]
  public bool isGoldCard;
  [ReadOnly]
  public bool isLegendaryCard;
  [ReadOnly]
  public int pointsToAdd;
  [ReadOnly]
  public int pointsToSteal;
  [ReadOnly]
  public int stunCount;
  [ReadOnly]
  public int allGoldTurnCount;
  [ReadOnly]
  public int tripleGoldCardTurnCount;
  [ReadOnly]
  public int oreReward;

  /// <summary>
  /// Initialize picks uniformly from every value here, so adding a value changes each type's odds
  /// and needs a sprite at the same index to get an icon.
  /// </summary>
  public enum CardType {
    AddPoint,
    StealPoint,
    DrawMoreCardsPermanently,
    IncreaseChanceOfGoldCard,
    StunOpponent,
    InstantGoldNextTurn,
    ExtraReward,
  }

  void Start() {
    if (isClickable) {
      button.onClick.AddListener(PlayCard);

      // Pointer enter and exit toggle the animator's "Up" bool, raising the card while the pointer
      // is over it.
      UnityEngine.EventSystems.EventTrigger.Entry entry = new UnityEngine.EventSystems.EventTrigger.Entry {
        eventID = UnityEngine.EventSystems.EventTriggerType.PointerEnter
      };
      entry.callback.AddListener((eventData) => { animator.SetBool("Up", true); });
      eventTrigger.triggers.Add(entry);

      UnityEngine.EventSystems.EventTrigger.Entry entry2 = new UnityEngine.EventSystems.EventTrigger.Entry {
        eventID = UnityEngine.EventSystems.EventTriggerType.PointerExit
      };
      entry2.callback.AddListener((eventData) => { animator.SetBool("Up", false); });
      eventTrigger.triggers.Add(entry2);
    } else {
      button.enabled = false;
    }
  }

  /// <summary>
  /// Copies type, icon, label and the gold and legendary flags but none of the point or turn
  /// amounts, which keep their previous values.
  /// </summary>
  public void CopyCard(DanceCard sourceCard) {
    cardType = sourceCard.cardType;
    icon.sprite = sourceCard.icon.sprite;
    text.text = sourceCard.text.text;
    isGoldCard = sourceCard.isGoldCard;
    isLegendaryCard = sourceCard.isLegendaryCard;
    UpdateGoldenEffects();
  }

  /// <summary>
  /// Deals this card again as a random card of the side whose turn it is. A gold card is worth
  /// three times as much; all cards are gold while the side's all-gold turns last, and the gold
  /// chance triples while its triple-gold turns last.
  /// </summary>
  public void Initialize() {
    DanceData data = DanceParty.instance.data;
    System.Array types = System.Enum.GetValues(typeof(CardType));
    // Random.Range with ints excludes the upper bound, so each of the seven types is equally
    // likely.
    cardType = (CardType)types.GetValue(Random.Range(0, types.Length));
    // With the default goldCardChance of 10 this is a 10% roll, or 30% while triple-gold turns
    // remain; Random.Range(0, 100) yields 0 to 99, so "< 30" hits 30 of 100 values.
    int goldChance = data.tripleGoldCardTurnsLeft > 0 ? data.goldCardChance * 3 : data.goldCardChance;
    isGoldCard = data.spawnAllGoldCardsTurnsLeft > 0 || Random.Range(0, 100) < goldChance;
    isLegendaryCard = false;
    int mult = isGoldCard ? 3 : 1;

    // Clears every amount so a card dealt again keeps nothing from its previous type.
    pointsToAdd = pointsToSteal = stunCount = allGoldTurnCount = tripleGoldCardTurnCount = oreReward = 0;
    switch (cardType) {
      // Example: a gold AddPoint gives 30 points and a normal one gives 10; InstantGoldNextTurn
      // ignores mult, and DrawMoreCardsPermanently gets no amount because PlayCard handles it by
      // type alone.
      case CardType.AddPoint: pointsToAdd = 10 * mult; break;
      case CardType.StealPoint: pointsToSteal = 5 * mult; break;
      case CardType.IncreaseChanceOfGoldCard: tripleGoldCardTurnCount = 1 * mult; break;
      case CardType.StunOpponent: stunCount = 1 * mult; break;
      case CardType.InstantGoldNextTurn: allGoldTurnCount = 1; break;
      case CardType.ExtraReward: oreReward = 5 * mult; break;
    }

    // When there is no sprite for the type, the icon keeps whatever sprite it had.
    if ((int)cardType < sprites.Length) icon.sprite = sprites[(int)cardType];
    text.text = cardType.ToString();
    UpdateGoldenEffects();
  }

  void UpdateGoldenEffects() {
    // Legendary colours take priority over gold ones, but sparkle and glow follow isGoldCard
    // alone.
    if (isLegendaryCard) {
      bg.color = legendColor;
      text.color = new Color(0, 1, 0, 1);
    } else if (isGoldCard) {
      bg.color = goldColor;
      text.color = Color.yellow;
    } else {
      bg.color = defaultColor;
      text.color = Color.white;
    }

    sparkleFx.SetActive(isGoldCard);
    glowFx.SetActive(isGoldCard);
  }

  public void PlayCard() {
    // Game logic.
    if (pointsToAdd > 0) {
      DanceParty.instance.playerBar.increaseCurrValue(pointsToAdd);
      DanceParty.instance.PlayIconFlyingAnimation(pointsToAdd);
    }

    if (pointsToSteal > 0) {
      // Moves the same amount: the acting side's bar goes up and the other side's bar goes down by
      // it.
      DanceParty.instance.playerBar.increaseCurrValue(pointsToSteal);
      DanceParty.instance.enemyBar.decreaseCurrValue(pointsToSteal);
    }

    if (cardType == CardType.DrawMoreCardsPermanently) {
      // Raises the acting side's hand size for all its later turns, because InitializeCards reads
      // this value on each deal.
      DanceParty.instance.data.cardsToDrawPerTurn++;
    } else if (cardType == CardType.IncreaseChanceOfGoldCard) {
      DanceParty.instance.data.tripleGoldCardTurnsLeft += tripleGoldCardTurnCount;
    } else if (cardType == CardType.StunOpponent) {
      // Stored on the acting side's own data. NextTurn finds it there and gives this side another
      // turn instead of switching, one extra turn per count.
      DanceParty.instance.data.opponentStunCount += stunCount;
    } else if (cardType == CardType.InstantGoldNextTurn) {
      // Makes InitializeCards deal SUPER_CARD_COUNT cards, all gold, on this side's next deal.
      DanceParty.instance.data.spawnAllGoldCardsTurnsLeft += allGoldTurnCount;
    } else if (cardType == CardType.ExtraReward) {
      // Extra ore counts only when the local player plays the card; an ExtraReward played by the
      // opponent changes nothing.
      if (DanceParty.instance.isPlayerTurn) {
        DanceParty.instance.oreReward += oreReward;
        DanceParty.instance.oreRewardText.text = DanceParty.instance.oreReward.ToString();
      }
    }

    // Visual logic.
    DanceParty.instance.OnCardPlayed(this);
  }
}
