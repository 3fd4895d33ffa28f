/// <summary>
/// Panel kinds for seeds, produce, eating, drinking, gifts, healing, snacks and feeding.
/// </summary>
public enum PanelType {
	SeedPanel,
	ProducePanel,
	EatPanel,
	DrinkPanel,
	SettlerGiftPanel,
	HealPanel,
	SnackPanel,
	FeedPanel,
	CreatureGiftPanel,
	WizardGiftPanel
}
