using UnityEngine;

/// <summary>
/// Button that opens the card UI; it shows only while cards are waiting to be taken.
/// </summary>
public class TakeCardButton : MonoBehaviour
{
    public int cards => Game.current.cards;
}
