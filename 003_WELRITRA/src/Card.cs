/*
 * Presents one cannon upgrade choice. SetCardType stores the type and fills the card's texts for
 * it. A click upgrades the lighthouse cannon with this card, but only when the inventory check for
 * 5 gunpowder returns true. CardManager assigns each card its type when it opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Card : MonoBehaviour
{
	public TMP_Text titleText;
	public TMP_Text bodyText;
	public TMP_Text bodyText2;
	public Button button;
	public Image bg;
	public Image icon;

	public GameObject sparkleFX;

	public CardType cardType;

	public enum CardType
	{
		Damage,
		AtkSpd,
		Range,
		CriticalRate,
		Ammoless,
		Superspeed
	}
	
	public CardManager cm;

	public void SetCardType(CardType cardType)
	{
		this.cardType = cardType;

		if(cardType == CardType.Damage)
		{
			titleText.text = "Light Cannon";
			bodyText.text = "Damage +2";
			bodyText2.text = "Shoots light that deal more damage than cannonballs.";
		}
		else if(cardType == CardType.AtkSpd)
		{
			titleText.text = "Twin Cannon";
			// The <br> tag makes TextMeshPro break the line between the two effects.
			bodyText.text = "Installs an extra cannon" + "<br>" + "Attack speed -30%";
		}
		else if(cardType == CardType.Range)
		{
			titleText.text = "Sniper Cannon";
			bodyText.text = "Range +0.5";
			bodyText2.text = "Installs a reticle in front of the cannon, letting it hit hostiles further away.";
		}
		else if(cardType == CardType.CriticalRate)
		{
			titleText.text = "Explosive Cannon";
			bodyText.text = "Critical chance +10%";
			bodyText2.text = "Installs a glass panel, adding a chance to shoot red projectiles that inflict double damage and ignores armor.";
		}
		else if(cardType == CardType.Ammoless)
		{
			titleText.text = "Atom Cannon";
			// The <sprite name=Gunpowder> tag draws an inline icon from TextMeshPro's sprite
			// asset.
			bodyText.text = "+15% chance to shoot without consuming gunpowder <sprite name=Gunpowder>";
			bodyText2.text = "Attracts a seagull that sometimes poops gunpowder.";
		}
		else if(cardType == CardType.Superspeed)
		{
			titleText.text = "Super Cannon";
			bodyText.text = "Attack speed x3" + "<br>" + "Halves damage and damage boosts permanently";
			bodyText2.text = "Your cannon shoots extremely fast at a cost of being weaker. Watch out for your gunpowder consumption!";
		}

		// Any earlier listener is removed first, so repeated calls keep a single handler on the button.
		button.onClick.RemoveListener(ClickedBtn);
		button.onClick.AddListener(ClickedBtn);
	}

	void ClickedBtn()
	{
		// The card itself is passed to the cannon upgrade, and nothing happens when the gunpowder
		// check returns false.
		if(Inventory.instance.CheckIfEnoughItems(ItemType.Gunpowder, 5, true, true))
		{
			LighthouseCannon.instance.JustUpgradedLighthouseCannon(this);
		}
	}
}
