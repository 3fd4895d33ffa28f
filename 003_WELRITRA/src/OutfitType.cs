/// <summary>
/// Outfits the player can wear. The traders' outfits share their TraderType index (Farmer_Dave 0
/// to Sally_Chapel 7), so the values index the saved outfitsUnlocked array; the cosmetic Asset_
/// outfits start at 51 and are named through their traits.
/// </summary>
public enum OutfitType {
	None = -1,
	Farmer_Dave,
	Unknown_Scientist,
	Lone_Blacksmith,
	Dr_Squid,
	Enchanted_Witch,
	Cowboy_Traveler,
	Moon_Bunny,
	Sally_Chapel,
	Outfit_Commander,
	Wizard00,
	Wizard01,
	Wizard02,
	Wizard03,
	Wizard04,
	Wizard05,
	MAX_COUNT,
	Asset_Chef = 51,
	Asset_Basketball_Player,
	Asset_Plumber,
	Asset_Diving,
	Asset_Farm,
	Asset_Doctor,
	Asset_Claus,
	Asset_Superhero,
	Asset_Butler,
	Asset_Mechanic,
	Asset_ActionHero,
	Asset_Soldier,
	Asset_Judge,
	Asset_Wizard,
	Asset_Maurice,
	Asset_Cowboy
}
