/*
 * Opens the cannon upgrade panel after linking each card to this manager and giving cards 0 to 5
 * one upgrade type each.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardManager : MonoBehaviour
{
	public Card[] cards;

	void Reset()
	{
		// Reset fills the list from the children in the editor, and the fixed indexes below need
		// at least six.
		cards = GetComponentsInChildren<Card>();
	}

    void Start()
    {
        
    }

    void Update()
    {
        
    }

	public void OpenLighthouseTurret()
	{
		foreach(Card c in cards)
		{
			c.cm = this;
		}

		cards[0].SetCardType(Card.CardType.Damage);
		cards[1].SetCardType(Card.CardType.AtkSpd);
		cards[2].SetCardType(Card.CardType.Range);
		cards[3].SetCardType(Card.CardType.CriticalRate);
		cards[4].SetCardType(Card.CardType.Ammoless);
		cards[5].SetCardType(Card.CardType.Superspeed);

		gameObject.SetActive(true);
	}
}
