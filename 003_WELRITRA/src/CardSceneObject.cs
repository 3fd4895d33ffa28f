/*
 * Each frame writes the card count to both faces of the card, and leaves them blank when the count
 * is 0 or 1 so that a lone card shows no number.
 */
using TMPro;
using UnityEngine;

public class CardSceneObject : MonoBehaviour
{
    public TMP_Text textFront, textBack;
    public const int TENTH_ASCENSION = 5;

    private void Update()
    {
        if (Game.current.cards > 1)
        {
            textFront.text = textBack.text = Game.current.cards.ToString();
        }
        else
        {
            textFront.text = textBack.text = "";
        }
    }
}
