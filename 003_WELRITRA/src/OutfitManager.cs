/*
 * Turns an OutfitType into a display name, a trait, a trader flag and an icon sprite.
 * GetOutfitName splits the enum into three parts. None gets a fixed trait string. Values from
 * Asset_Chef upward are converted to a TraitType and named through the trait strings. All other
 * values go through a switch of name-string keys. CheckIfIsTrader and the Asset_Chef test both
 * depend on the order in which the enum is declared. GetItemSprite builds a sprite key from a
 * gendered prefix, a stem chosen per outfit and an "_Icon" suffix, then fetches it from
 * SpriteCache.
 */
using UnityEngine;

public class OutfitManager
{
	public static string GetOutfitName(OutfitType type)
	{
		if (type == OutfitType.None)
		{
			return LoadTraitStrings.GetKey("traitName_0000");
		}
		// This comparison depends on the enum's declared order: every value after Asset_Chef takes
		// this branch. A new cosmetic declared there needs a case in
		// ConvertCosmeticItemTypeToTraitType, or it is named as TraitType.None.
		if (type >= OutfitType.Asset_Chef)
		{
			return LoadTraitStrings.GetTraitName(ConvertCosmeticItemTypeToTraitType(type));
		}
		switch (type)
		{
		case OutfitType.Farmer_Dave:
			return LoadNameStrings.GetKey("Farmer Dave");
		case OutfitType.Unknown_Scientist:
			return LoadNameStrings.GetKey("Unknown Scientist");
		case OutfitType.Lone_Blacksmith:
			return LoadNameStrings.GetKey("Lone Blacksmith");
		case OutfitType.Dr_Squid:
			return LoadNameStrings.GetKey("Dr. Squid");
		case OutfitType.Enchanted_Witch:
			return LoadNameStrings.GetKey("Enchanted Witch");
		case OutfitType.Cowboy_Traveler:
			return LoadNameStrings.GetKey("Cattleman Josh");
		case OutfitType.Sally_Chapel:
			return LoadNameStrings.GetKey("Sally");
		case OutfitType.Wizard00:
			return LoadNameStrings.GetKey("wizardName000");
		case OutfitType.Wizard01:
			return LoadNameStrings.GetKey("wizardName001");
		case OutfitType.Wizard02:
			return LoadNameStrings.GetKey("wizardName002");
		case OutfitType.Wizard03:
			return LoadNameStrings.GetKey("wizardName003");
		case OutfitType.Wizard04:
			return LoadNameStrings.GetKey("wizardName004");
		case OutfitType.Wizard05:
			return LoadNameStrings.GetKey("wizardName005");
		default:
			// An unmatched value comes back as its enum name plus "?", so a value X shows as "X?"
			// and the missing entry is visible instead of throwing.
			return type.ToString() + "?";
		}
	}

	public static bool CheckIfIsTrader(OutfitType type)
	{
		// This is a range check: the result is true only for values declared from Farmer_Dave
		// through Sally_Chapel inclusive, so a new trader must be declared inside that span.
		if (type >= OutfitType.Farmer_Dave)
		{
			return type <= OutfitType.Sally_Chapel;
		}
		return false;
	}

	public static TraitType ConvertCosmeticItemTypeToTraitType(OutfitType cosmeticItemType)
	{
		switch (cosmeticItemType)
		{
		case OutfitType.Asset_Chef:
			return TraitType.Chef;
		case OutfitType.Asset_Basketball_Player:
			return TraitType.BasketballPlayer;
		case OutfitType.Asset_Plumber:
			return TraitType.Plumber;
		case OutfitType.Asset_Diving:
			return TraitType.Diving;
		case OutfitType.Asset_Farm:
			return TraitType.Farm;
		case OutfitType.Asset_Doctor:
			return TraitType.Doctor;
		case OutfitType.Asset_Claus:
			return TraitType.Claus;
		case OutfitType.Asset_Superhero:
			return TraitType.Superhero;
		case OutfitType.Asset_Butler:
			return TraitType.Butler;
		case OutfitType.Asset_Mechanic:
			return TraitType.Mechanic;
		case OutfitType.Asset_ActionHero:
			return TraitType.ActionHero;
		case OutfitType.Asset_Soldier:
			return TraitType.Soldier;
		case OutfitType.Asset_Judge:
			return TraitType.Judge;
		case OutfitType.Asset_Wizard:
			return TraitType.Wizard;
		case OutfitType.Asset_Maurice:
			return TraitType.Maurice;
		case OutfitType.Asset_Cowboy:
			return TraitType.Cowboy;
		// Any cosmetic without a case here maps to TraitType.None.
		default:
			return TraitType.None;
		}
	}

	public static Sprite GetItemSprite(OutfitType type)
	{
		// An outfit not listed in the switch keeps this empty stem and produces a key such as
		// "man__Icon".
		string itemName = "";
		switch (type)
		{
		case OutfitType.Asset_Chef:
			itemName = "chef";
			break;
		case OutfitType.Asset_Basketball_Player:
			itemName = "basketball_player";
			break;
		case OutfitType.Asset_Plumber:
			itemName = "plumber";
			break;
		case OutfitType.Asset_Diving:
			itemName = "diving";
			break;
		case OutfitType.Asset_Farm:
			itemName = "farm";
			break;
		case OutfitType.Asset_Doctor:
			itemName = "doctor";
			break;
		case OutfitType.Asset_Claus:
			itemName = "claus";
			break;
		case OutfitType.Asset_Superhero:
			itemName = "superhero";
			break;
		case OutfitType.Asset_Butler:
			itemName = "butler";
			break;
		case OutfitType.Asset_Mechanic:
			itemName = "mechanic";
			break;
		case OutfitType.Asset_ActionHero:
			itemName = "actionhero";
			break;
		case OutfitType.Asset_Soldier:
			itemName = "soldier";
			break;
		case OutfitType.Asset_Judge:
			itemName = "judge";
			break;
		case OutfitType.Asset_Wizard:
			itemName = "wizard";
			break;
		case OutfitType.Asset_Maurice:
			// Asset_Maurice reuses the butler icon stem.
			itemName = "butler";
			break;
		case OutfitType.Asset_Cowboy:
			// Both the stem here and the prefix below come from gender, so gender 0 gives
			// "man_cowboy_Icon" and any other value gives "woman_cowgirl_Icon".
			itemName = ((Game.current.gender == 0) ? "cowboy" : "cowgirl");
			break;
		}
		int num = Game.current.gender;
		// The wizard icon always uses the "man_" prefix, giving "man_wizard_Icon" whatever the
		// gender.
		if (type == OutfitType.Asset_Wizard)
		{
			num = 0;
		}
		itemName = ((num == 0) ? "man_" : "woman_") + itemName + "_Icon";
		return SpriteCache.instance.GetSprite(itemName);
	}
}
