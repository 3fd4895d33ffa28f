/*
 * Runs a turn-based card duel between the local player and a computer opponent, each with a bar
 * that fills toward 200. NextTurn decides whose turn it is and deals that side's cards, and on the
 * opponent's turn it plays one at random. A played card calls OnCardPlayed, which shows the card
 * in the centre and starts ShrinkCardCR. When that coroutine ends it calls FinishedTurn, which
 * checks for a full bar and otherwise calls NextTurn again. Every turn-relative property reads
 * isPlayerTurn, so the turn must be flipped before the cards are dealt.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DanceParty : Singleton<DanceParty> {
  /// <summary>
  /// "Player" here means the side whose turn it is: bar1 on the local player's turn and bar2 on the
  /// opponent's.
  /// </summary>
  public BarScript playerBar {
    get {
      return isPlayerTurn ? bar1 : bar2;
    }
  }
  public BarScript enemyBar {
    get {
      return isPlayerTurn ? bar2 : bar1;
    }
  }
  /// <summary>
  /// The same switch applies to the per-side data, so dealt cards and applied effects always use
  /// the acting side's counters.
  /// </summary>
  public DanceData data {
    get {
      return isPlayerTurn ? playerData : enemyData;
    }
  }

  [FormerlySerializedAs("bar")]
  public BarScript bar1;
  [FormerlySerializedAs("enemyBar")]
  public BarScript bar2;
  public Transform cardGroupPlayer;
  public Transform cardGroupEnemy;
  public TMP_Text yourTurnText;
  public TMP_Text opponentTurnText;
  public TMP_Text playerStunCountText;
  public TMP_Text opponentStunCountText;
  public TMP_Text oreRewardText;
  public DanceCard centerCard;
  public AudioClip victorySnd;
  public AudioClip defeatSnd;
  public Canvas canvas;
  public Sprite pointsIcon;

  [Header("Game Design")]
  public int boostedGoldCardChance = 30;
  public float animSpeed = 1;

  [Header("Read Only")]
  public DanceData playerData;
  public DanceData enemyData;
  public bool isPlayerTurn;
  /// <summary>
  /// Starts at 20 and grows with the local player's ExtraReward cards; the result popups show this
  /// value on victory and 15 less on defeat.
  /// </summary>
  public int oreReward = 20;

  private Animator[] animators;
  private bool isGameOver;

  /// <summary>
  /// Hand size while all-gold turns last, used in place of cardsToDrawPerTurn.
  /// </summary>
  public const int SUPER_CARD_COUNT = 6;

  /// <summary>
  /// isPlayerTurn starts false, so the first NextTurn flips it and the local player moves first.
  /// </summary>
  void Start() {
    playerData = new DanceData();
    enemyData = new DanceData();

    playerData.cards = cardGroupPlayer.GetComponentsInChildren<DanceCard>();
    enemyData.cards = cardGroupEnemy.GetComponentsInChildren<DanceCard>();
    animators = GetComponentsInChildren<Animator>();
    foreach (var anim in animators) {
      anim.speed = animSpeed;
    }
    PlayAnimation("Attack");

    // Runs before the first flip, so playerBar is bar2 and enemyBar is bar1 here; both bars get
    // the same range either way.
    playerBar.setValues(0, 200);
    enemyBar.setValues(0, 200);
    oreRewardText.text = oreReward.ToString();
    NextTurn();
  }

  void Update() {
    // Each badge shows the stun count stored on the opposite side's data, because a stun is
    // recorded by the side that played it.
    playerStunCountText.transform.parent.gameObject.SetActive(enemyData.opponentStunCount > 0);
    opponentStunCountText.transform.parent.gameObject.SetActive(playerData.opponentStunCount > 0);
    playerStunCountText.text = enemyData.opponentStunCount.ToString();
    opponentStunCountText.text = playerData.opponentStunCount.ToString();
  }

  /// <summary>Visual logic.</summary>
  public void OnCardPlayed(DanceCard card) {
    if (isPlayerTurn) {
      // Hides the local player's hand so no second card can be picked while the played card is
      // shown.
      cardGroupPlayer.gameObject.SetActive(false);
      AudioPlayer.PlaySound(card.isGoldCard ? Snd.dancePartyGold : Snd.dancePartyClick);
    } else {
      AudioPlayer.PlaySound(Snd.dancePartyEnemyPick);
    }

    // centerCard shows a full-size copy; ShrinkCardCR then shrinks it and ends the turn.
    centerCard.CopyCard(card);
    centerCard.gameObject.SetActive(true);
    centerCard.transform.localScale = new Vector3(1, 1, 1);
    StartCoroutine(ShrinkCardCR());

    if (isPlayerTurn) {
      if (card.isGoldCard) {
        switch (Random.Range(0, 2)) {
          case 0: PlayAnimation("Roll"); break;
          case 1: PlayAnimation("Spin"); break;
        }
      } else {
        switch (Random.Range(0, 4)) {
          case 0: PlayAnimation("Jump"); break;
          case 1: PlayAnimation("Clicked"); break;
          case 2: PlayAnimation("Bounce"); break;
          case 3: PlayAnimation("Eat"); break;
        }
      }
    } else {
      if (card.isGoldCard || card.cardType == DanceCard.CardType.StunOpponent) {
        PlayAnimation("Death");
      }
    }
  }

  IEnumerator ShrinkCardCR() {
    // The copy stays for one second, then shrinks at 4 units a second, so it vanishes in about a
    // quarter second before the turn ends.
    yield return new WaitForSeconds(1);
    float scale = 1;
    while (scale > 0) {
      scale -= Time.deltaTime * 4f;
      if (scale < 0) {
        scale = 0;
      }
      centerCard.transform.localScale = new Vector3(scale, scale, scale);
      yield return null;
    }

    FinishedTurn();
  }

  void FinishedTurn() {
    // Check if game is over.
    if (!isGameOver) {
      // bar1 is checked first, so if both bars are full on the same turn the local player wins;
      // the return keeps NextTurn from running, which stops the game.
      if (bar1.currValue >= bar1.maxValue) {
        PopupBox.instance.OpenPopup((int)TXT.C2_DC_Victory, new string[] { $"+{oreReward} {Item.GetSprite(ItemType.Ore)}" }, null);
        AudioPlayer.PlaySound(victorySnd);
        cardGroupEnemy.gameObject.SetActive(false);
        isGameOver = true;
        return;
      } else if (bar2.currValue >= bar2.maxValue) {
        // With the default oreReward of 20, the defeat popup shows +5.
        PopupBox.instance.OpenPopup((int)TXT.C2_DC_Defeat, new string[] { $"+{oreReward - 15} {Item.GetSprite(ItemType.Ore)}" }, null);
        AudioPlayer.PlaySound(defeatSnd);
        cardGroupEnemy.gameObject.SetActive(false);
        isGameOver = true;
        return;
      }

      NextTurn();
    }
  }

  public void NextTurn() {
    // If enemy is stunned, skip a turn.
    if (data.opponentStunCount > 0) {
      data.opponentStunCount--;
    } else {
      isPlayerTurn = !isPlayerTurn;
    }

    // Dealing and decrementing happen after the flip, so both act on the new acting side. A bonus
    // granted last turn therefore counts on that side's next deal and is then reduced by one.
    InitializeCards();
    ReduceBonusEffectsByOne();

    cardGroupPlayer.gameObject.SetActive(isPlayerTurn);
    cardGroupEnemy.gameObject.SetActive(!isPlayerTurn);

    // Update turn text.
    if (isPlayerTurn) {
      yourTurnText.gameObject.SetActive(true);
      StartCoroutine(FadeOutTextCR(yourTurnText));

      if (isPlayerTurn) {
        PlayAnimation("Attack");
      }
    } else {
      opponentTurnText.gameObject.SetActive(true);
      StartCoroutine(FadeOutTextCR(opponentTurnText));
    }

    // Make the card pick.
    if (!isPlayerTurn) {
      // Picks only from the first cardsToDrawPerTurn cards, because Random.Range's int upper bound
      // is exclusive.
      data.cards[Random.Range(0, data.cardsToDrawPerTurn)].PlayCard();
    }
  }

  IEnumerator FadeOutTextCR(TMP_Text text) {
    float alpha = 1;
    // Resets the text to full opacity, shows it for one second, then fades it over about one
    // second before hiding it.
    text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    yield return new WaitForSeconds(1);
    while (alpha > 0) {
      alpha -= Time.deltaTime;
      text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
      yield return null;
    }
    text.gameObject.SetActive(false);
  }

  void ReduceBonusEffectsByOne() {
    // Counters stop at zero rather than going negative.
    if (data.tripleGoldCardTurnsLeft > 0) {
      data.tripleGoldCardTurnsLeft--;
    }

    if (data.spawnAllGoldCardsTurnsLeft > 0) {
      data.spawnAllGoldCardsTurnsLeft--;
    }
  }

  public void InitializeCards() {
    int spawnCount = 0;
    int cardsToDraw = data.cardsToDrawPerTurn;
    if (data.spawnAllGoldCardsTurnsLeft > 0) {
      cardsToDraw = SUPER_CARD_COUNT;
    }

    // Stays true only if every card in data.cards is a stun card, hidden ones included; hidden
    // cards keep the type from their last deal.
    bool onlyStunCards = true;
    foreach (var card in data.cards) {
      if (spawnCount < cardsToDraw) {
        card.Initialize();
        card.gameObject.SetActive(true);
      } else {
        card.gameObject.SetActive(false);
      }

      if (card.cardType != DanceCard.CardType.StunOpponent) {
        onlyStunCards = false;
      }
      spawnCount++;
    }

    // Card spawning algorithm isn't perfect.
    // Might sometimes generate all stun cards, but player doesn't want that, so re-generate cards again.
    if (onlyStunCards) {
      // Deals the whole hand again while that check holds.
      InitializeCards();
    }
  }

  void PlayAnimation(string animName) {
    foreach (var anim in animators) {
      // Cross-fades every animator found under this object over 0.2 seconds.
      anim.CrossFade(animName, 0.2f);
    }
  }

  public void PlayIconFlyingAnimation(int pointsToAdd) {
    StartCoroutine(CreateFlyToInventoryIconsCR(pointsToAdd));
  }

  public IEnumerator CreateFlyToInventoryIconsCR(int count) {
    // Spreads the icons over about one second but keeps them at most 0.1 s apart: 10 points give
    // 0.1 s gaps, and 30 points give about 0.033 s gaps.
    float interval = Mathf.Min(1f / count, 0.1f);
    // Captured once so the icons keep flying to the same bar even if the turn changes while they
    // spawn.
    bool moveTowardPlayerBar = isPlayerTurn;
    for (int i = 0; i < count; i++) {
      var point = ObjectPool.createObject("FlyToInventory", canvas.transform, centerCard.transform.position).GetComponent<FlyToInventory>();
      point.InitializeSparkle(moveTowardPlayerBar);
      yield return new WaitForSeconds(interval);
    }
  } 
}
