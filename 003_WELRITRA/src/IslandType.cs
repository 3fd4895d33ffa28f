/// <summary>
/// Island kinds; negative values name island groups, and Main and WizardIsland alias DefaultBase
/// and Wizard_Island.
/// </summary>
public enum IslandType {
	All_Islands_Except_Home = -2,
	All_Islands = -1,
	DefaultBase,
	Bird_Island,
	Cow_Island,
	Astro_Island,
	Wizard_Island,
	Polar_Bear_Island,
	Cabin,
	Fishing_Village,
	Moon_Bunny_Island,
	Krexel_Island,
	Main = DefaultBase,
	Shaktoolik,
	WizardIsland = Wizard_Island,
}
