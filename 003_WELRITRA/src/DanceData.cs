/// <summary>
/// Holds one side's cards and turn-bonus counters; DanceParty keeps one per side.
/// </summary>
[System.Serializable]
public class DanceData {
  public DanceCard[] cards;
  public int tripleGoldCardTurnsLeft;
  public int spawnAllGoldCardsTurnsLeft;
  public int cardsToDrawPerTurn = 2;
  public int goldCardChance = 10;
  public int opponentStunCount;
}
