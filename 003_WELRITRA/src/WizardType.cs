/// <summary>
/// Wizard kinds from CharBuff at 0 to DarkWizard at 5, then All at 6.
/// </summary>
public enum WizardType {
	CharBuff,
	BuildingBuff,
	InstaCaster,
	Cosmetics,
	Passives,
	DarkWizard,
	All
}
